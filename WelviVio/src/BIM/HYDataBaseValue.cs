/*
 * Plain data holders for room load records and their lookup tables: per-room load parameters, room
 * uses, room types, electrical room types, and a combined load row. The combined row carries the
 * same load fields plus room type and use ids, names, an operation string and a load id. Every
 * member is a private field behind a pass-through property, with no validation, defaults or
 * conversions. Units and ranges depend entirely on whatever fills them. String fields stay null
 * and numeric fields stay 0 until assigned.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 房间的负荷参数的类
    /// </summary>
    public class SpaceLoadParameter
    {
        /// <summary>
        /// A passing id only. It is separate from roomUseId, and nothing here ties the two
        /// together.
        /// </summary>
        private int id;
        private int roomUseId;                 //房间类型
        private string roomUseName;                //房间名
        /// <summary>
        /// Design temperature and humidity values are plain doubles with no unit or range check, so
        /// whatever the caller supplies is stored as is.
        /// </summary>
        private double dongJiSNSJWD;               //冬季室内设计温度
        private double dongJiSNSJXDSD;             //冬季室内设计相对湿度
        private double xiaJiSNSJWD;                //夏季室内设计温度
        private double xiaJiSNSJXDSD;              //夏季室内设计相对湿度
        private double renYuanMD;                  //人均面积
        private double zhaoMingBZ;                 //照明不正
        private double sheBeiBZ;                   //设备不正
        private double xinFengL;                   //新风量
        private double zaoYin;                     //噪音
        /// <summary>
        /// Cooling and heating ratios come as a total plus per-source parts. No relation between
        /// the total and its parts is enforced here.
        /// </summary>
        private double zongLengZB;                 //总冷正比       
        private double zongReZB;                   //总热正比
        private double weiHuLZB;                   //围护冷正比
        private double renYuanLZB;                 //人员冷正比      
        private double xinFengLZB;                 //新风冷正比     
        private double qiTaLZB;                    //其他冷正比
        private double weiHuRZB;                   //围护热正比
        private double renYuanRZB;                 //人员热正比
        private double xinFengRZB;                 //新风热正比
        private double qiTaRZB;                    //其他热正比
        /// <summary>
        /// Labour intensity is an int, unlike the surrounding double values, so fractional levels
        /// cannot be held.
        /// </summary>
        private int laoDongQD;                     //劳动强度
        private double shiNeiZDFS;                 //室内允许最大风速
        /// <summary>
        /// The six schedule fields are strings that this class neither parses nor validates. They
        /// remain null if never set.
        /// </summary>
        private string xinFengSJB;                 //新风时间表
        private string renYuanSJB;                 //人员时间表
        private string zhaoMingSJB;                //照明时间表
        private string dianDongSJB;                //电动时间表
        private string dianReSJB;                  //电热时间表
        private string dianZiSJB;                  //电子时间表      
        /// <summary>
        /// Power values are plain doubles with no unit conversion applied here.
        /// </summary>
        private double dianDongGL;                 //电动功率
        private double dianReGL;                   //电热功率
        private double dianZiGL;                   //电子功率        
        /// <summary>
        /// Head count is a double, so fractional counts pass through unchanged.
        /// </summary>
        private double renYuanZS;                  //人员总数
        private double yongShuiBZ;                 //用水不正
        private double zhaoDu;                     //照度
        /// <summary>
        /// Simultaneous-use coefficients are not clamped to any range here.
        /// </summary>
        private double dianDongTSSYXS;             //电动同时使用系数
        private double dianReTSSYXS;               //电热同时使用系数
        private double dianZiTSSYXS;               //电子同时使用系数
        /// <summary>
        /// The four allowed-fluctuation values are stored independently. Nothing compares the
        /// normal and precision variants.
        /// </summary>
        private double yunXuSJWDBD;                //允许实际温度变动
        private double yunXuDJSJWDBD;              //允许单精实际温度变动
        private double yunXuSJXDSDBD;              //允许实际相对湿度变动
        private double yunXuDJSJXDSDBD;            //允许单精实际相对湿度变动
        private double dongJiCNSNSJWD;             //冬季车内设计温度
        private double dongJiCNSJXDSD;             //冬季车内设计相对湿度
        /// <summary>
        /// 传递时存储一个ID
        /// </summary>
        public int Id { get => id; set => id = value; }
        /// <summary>
        /// 区域使用的ID
        /// </summary>
        public int RoomUseId { get => roomUseId; set => roomUseId = value; }
        /// <summary>
        /// 区域使用名称
        /// </summary>
        public string RoomUseName { get => roomUseName; set => roomUseName = value; }
        /// <summary>
        /// 冬季室内设计温度
        /// </summary>
        public double DongJiSNSJWD { get => dongJiSNSJWD; set => dongJiSNSJWD = value; }
        /// <summary>
        /// 冬季室内设计相对湿度
        /// </summary>
        public double DongJiSNSJXDSD { get => dongJiSNSJXDSD; set => dongJiSNSJXDSD = value; }
        /// <summary>
        /// 夏季室内设计温度
        /// </summary>
        public double XiaJiSNSJWD { get => xiaJiSNSJWD; set => xiaJiSNSJWD = value; }
        /// <summary>
        /// 夏季室内设计相对湿度
        /// </summary>
        public double XiaJiSNSJXDSD { get => xiaJiSNSJXDSD; set => xiaJiSNSJXDSD = value; }
        /// <summary>
        /// 人均面积
        /// </summary>
        public double RenYuanMD { get => renYuanMD; set => renYuanMD = value; }
        /// <summary>
        /// 照明不正
        /// </summary>
        public double ZhaoMingBZ { get => zhaoMingBZ; set => zhaoMingBZ = value; }
        /// <summary>
        /// 设备不正
        /// </summary>
        public double SheBeiBZ { get => sheBeiBZ; set => sheBeiBZ = value; }
        /// <summary>
        /// 新风量
        /// </summary>
        public double XinFengL { get => xinFengL; set => xinFengL = value; }
        /// <summary>
        /// 房间噪音
        /// </summary>
        public double ZaoYin { get => zaoYin; set => zaoYin = value; }
        /// <summary>
        /// 总冷正比
        /// </summary>
        public double ZongLengZB { get => zongLengZB; set => zongLengZB = value; }
        /// <summary>
        /// 总热正比
        /// </summary>
        public double ZongReZB { get => zongReZB; set => zongReZB = value; }
        /// <summary>
        /// 围护冷正比
        /// </summary>
        public double WeiHuLZB { get => weiHuLZB; set => weiHuLZB = value; }
        /// <summary>
        /// 人员冷正比
        /// </summary>
        public double RenYuanLZB { get => renYuanLZB; set => renYuanLZB = value; }
        /// <summary>
        /// 新风冷正比
        /// </summary>
        public double XinFengLZB { get => xinFengLZB; set => xinFengLZB = value; }   
        /// <summary>
        /// 其他冷正比
        /// </summary>
        public double QiTaLZB { get => qiTaLZB; set => qiTaLZB = value; }
        /// <summary>
        /// 围护热正比
        /// </summary>
        public double WeiHuRZB { get => weiHuRZB; set => weiHuRZB = value; }
        /// <summary>
        /// 人员热正比
        /// </summary>
        public double RenYuanRZB { get => renYuanRZB; set => renYuanRZB = value; }
        /// <summary>
        /// 新风热正比
        /// </summary>
        public double XinFengRZB { get => xinFengRZB; set => xinFengRZB = value; }
        /// <summary>
        /// 其他热正比
        /// </summary>
        public double QiTaRZB { get => qiTaRZB; set => qiTaRZB = value; }
        /// <summary>
        /// 劳动强度
        /// </summary>
        public int LaoDongQD { get => laoDongQD; set => laoDongQD = value; }
        /// <summary>
        /// 室内允许最大风速
        /// </summary>
        public double ShiNeiZDFS { get => shiNeiZDFS; set => shiNeiZDFS = value; }
        /// <summary>
        /// 新风时间表
        /// </summary>
        public string XinFengSJB { get => xinFengSJB; set => xinFengSJB = value; }
        /// <summary>
        /// 人员时间表
        /// </summary>
        public string RenYuanSJB { get => renYuanSJB; set => renYuanSJB = value; }
        /// <summary>
        /// 照明时间表
        /// </summary>
        public string ZhaoMingSJB { get => zhaoMingSJB; set => zhaoMingSJB = value; }
        /// <summary>
        /// 电动时间表
        /// </summary>
        public string DianDongSJB { get => dianDongSJB; set => dianDongSJB = value; }
        /// <summary>
        /// 电热时间表
        /// </summary>
        public string DianReSJB { get => dianReSJB; set => dianReSJB = value; }
        /// <summary>
        /// 电子时间表
        /// </summary>
        public string DianZiSJB { get => dianZiSJB; set => dianZiSJB = value; }
        /// <summary>
        /// 电动功率
        /// </summary>
        public double DianDongGL { get => dianDongGL ; set => dianDongGL = value; }
        /// <summary>
        /// 电热功率
        /// </summary>
        public double DianReGL { get => dianReGL ; set => dianReGL = value; }
        /// <summary>
        /// 电子功率
        /// </summary>
        public double DianZiGL { get => dianZiGL; set => dianZiGL = value; }
        /// <summary>
        /// 人员总数
        /// </summary>
        public double RenYuanZS { get => renYuanZS; set => renYuanZS = value; }
        /// <summary>
        /// 用水不正
        /// </summary>
        public double YongShuiBZ { get => yongShuiBZ; set => yongShuiBZ = value; }
        /// <summary>
        /// 照度
        /// </summary>
        public double ZhaoDu { get => zhaoDu; set => zhaoDu = value; }
        /// <summary>
        /// 电动同时使用系数
        /// </summary>
        public double DianDongTSSYXS { get => dianDongTSSYXS; set => dianDongTSSYXS = value; }
        /// <summary>
        /// 电热同时使用系数
        /// </summary>
        public double DianReTSSYXS { get => dianReTSSYXS; set => dianReTSSYXS = value; }
        /// <summary>
        /// 电子同时使用系数
        /// </summary>
        public double DianZiTSSYXS { get => dianZiTSSYXS; set => dianZiTSSYXS = value; }
        /// <summary>
        /// 室内温度允许波动
        /// </summary>
        public double YunXuSJWDBD { get => yunXuSJWDBD; set => yunXuSJWDBD = value; }
        /// <summary>
        /// 室内精度温度允许波动
        /// </summary>
        public double YunXuDJSJWDBD { get => yunXuDJSJWDBD; set => yunXuDJSJWDBD = value; }
        /// <summary>
        /// 室内湿度允许波动
        /// </summary>
        public double YunXuSJXDSDBD { get => yunXuSJXDSDBD; set => yunXuSJXDSDBD = value; }
        /// <summary>
        /// 室内精度湿度允许波动
        /// </summary>
        public double YunXuDJSJXDSDBD { get => yunXuDJSJXDSDBD; set => yunXuDJSJXDSDBD = value; }
        /// <summary>
        /// 冬季车内设计温度
        /// </summary>
        public double DongJiCNSNSJWD { get => dongJiCNSNSJWD; set => dongJiCNSNSJWD = value; }
        /// <summary>
        /// 冬季车内相对湿度
        /// </summary>
        public double DongJiCNSJXDSD { get => dongJiCNSJXDSD; set => dongJiCNSJXDSD = value; }
    }
    /// <summary>
    /// 区域使用的类，维护数据库一张表与此相关
    /// </summary>
    public class RoomUse
    {
        /// <summary>
        /// Carries a use id with its room type id and both names. Nothing keeps roomTypeName
        /// consistent with roomTypeId.
        /// </summary>
        private int roomUseId;
        private int roomTypeId;
        private string roomName;
        private string roomTypeName;
        /// <summary>
        /// All four properties are bare get/set with no checks.
        /// </summary>
        public int RoomUseId { get => roomUseId; set => roomUseId = value; }
        public int RoomTypeId { get => roomTypeId; set => roomTypeId = value; }
        public string RoomName { get => roomName; set => roomName = value; }
        public string RoomTypeName { get => roomTypeName; set => roomTypeName = value; }
    }
    /// <summary>
    /// 区域类型的类，维护数据库一张表与此相关
    /// </summary>
    public class RoomType
    {
        /// <summary>
        /// Id and name pair for a room type, using the same kind of integer id that
        /// RoomUse.RoomTypeId holds.
        /// </summary>
        private int roomTypeId;
        private string roomTypeName;

        public int RoomTypeId { get => roomTypeId; set => roomTypeId = value; }
        public string RoomTypeName { get => roomTypeName; set => roomTypeName = value; }
    }
    /// <summary>
    /// 电器类型类，维护数据库一张表与此相关
    /// </summary>
    public class ElectricalRoomType
    {
        /// <summary>
        /// Every member here is a string, ids included, unlike the integer ids of RoomType and
        /// RoomUse.
        /// </summary>
        private string kID;
        private string typeID;
        private string typeName;
        private string keyName;

        /// <summary>
        /// Pass-through properties. Comparisons against integer ids elsewhere need an explicit
        /// conversion.
        /// </summary>
        public string KID { get => kID; set => kID = value; }
        public string TypeID { get => typeID; set => typeID = value; }
        public string TypeName { get => typeName; set => typeName = value; }
        public string KeyName { get => keyName; set => keyName = value; }
    }
    /// <summary>
    /// 房间负荷参数的类，维护数据库一张表与此相关
    /// </summary>
    public class LoadCirculation
    {
        /// <summary>
        /// The transfer id is an int, kept apart from loadId, which is a string.
        /// </summary>
        private int id;                            //传递ID
        private double dongJiSNSJWD;               //冬季室内设计温度
        private double dongJiSNSJXDSD;             //冬季室内设计相对湿度
        private double xiaJiSNSJWD;                //夏季室内设计温度
        private double xiaJiSNSJXDSD;              //夏季室内设计相对湿度
        private double renYuanMD;                  //人员密度
        private double zhaoMingBZ;                 //照明不正
        private double sheBeiBZ;                   //设备不正
        private double xinFengL;                   //新风量
        private double zaoYin;                     //噪音
        /// <summary>
        /// Total and per-source ratios mirror those in SpaceLoadParameter and are just as
        /// unchecked.
        /// </summary>
        private double zongLengZB;                 //总冷正比       
        private double zongReZB;                   //总热正比
        private double weiHuLZB;                   //围护冷正比
        private double renYuanLZB;                 //人员冷正比      
        private double xinFengLZB;                 //新风冷正比     
        private double qiTaLZB;                    //其他冷正比
        private double weiHuRZB;                   //围护热正比
        private double renYuanRZB;                 //人员热正比
        private double xinFengRZB;                 //新风热正比
        private double qiTaRZB;                    //其他热正比
        /// <summary>
        /// Stays int as in SpaceLoadParameter, so the value moves between the two classes without
        /// conversion.
        /// </summary>
        private int laoDongQD;                     //劳动强度
        private double shiNeiZDFS;                 //室内允许最大风速
        /// <summary>
        /// Schedule names are strings and stay null until assigned.
        /// </summary>
        private string xinFengSJB;                 //新风时间表
        private string renYuanSJB;                 //人员时间表
        private string zhaoMingSJB;                //照明时间表
        private string dianDongSJB;                //电动时间表
        private string dianReSJB;                  //电热时间表
        private string dianZiSJB;                  //电子时间表      
        private double dianDongGL;                 //电动功率
        private double dianReGL;                   //电热功率
        private double dianZiGL;                   //电子功率        
        /// <summary>
        /// Head count is a double here as well.
        /// </summary>
        private double renYuanZS;                  //人员总数
        private double yongShuiBZ;                 //用水不正
        private double zhaoDu;                     //照度
        private double dianDongTSSYXS;             //电动同时使用系数
        private double dianReTSSYXS;               //电热同时使用系数
        private double dianZiTSSYXS;               //电子同时使用系数
        private double yunXuSJWDBD;                //允许实际温度变动
        private double yunXuDJSJWDBD;              //允许单精实际温度变动
        private double yunXuSJXDSDBD;              //允许实际相对湿度变动
        private double yunXuDJSJXDSDBD;            //允许单精实际相对湿度变动
        private double dongJiCNSNSJWD;             //冬季车内设计温度
        private double dongJiCNSJXDSD;             //冬季车内设计相对湿度
        /// <summary>
        /// SpaceLoadParameter has a use id and name but no room type. These four fields give one
        /// row both its type and its use.
        /// </summary>
        private int roomTypeId;
        private string roomTypeName;
        private int roomUseId;
        private string roomUseName;
        /// <summary>
        /// Free-form operation string. No values are checked or restricted here.
        /// </summary>
        private string operation;
        /// <summary>
        /// loadId is a string, distinct from the integer Id above.
        /// </summary>
        private string loadId;
        /// <summary>
        /// Each property below is a bare get/set over its field, with no validation, defaults or
        /// change notification.
        /// </summary>
        public int Id { get => id; set => id = value; }
        public double DongJiSNSJWD { get => dongJiSNSJWD; set => dongJiSNSJWD = value; }
        public double DongJiSNSJXDSD { get => dongJiSNSJXDSD; set => dongJiSNSJXDSD = value; }
        public double XiaJiSNSJWD { get => xiaJiSNSJWD; set => xiaJiSNSJWD = value; }
        public double XiaJiSNSJXDSD { get => xiaJiSNSJXDSD; set => xiaJiSNSJXDSD = value; }
        public double RenYuanMD { get => renYuanMD; set => renYuanMD = value; }
        public double ZhaoMingBZ { get => zhaoMingBZ; set => zhaoMingBZ = value; }
        public double SheBeiBZ { get => sheBeiBZ; set => sheBeiBZ = value; }
        public double XinFengL { get => xinFengL; set => xinFengL = value; }
        public double ZaoYin { get => zaoYin; set => zaoYin = value; }
        public double ZongLengZB { get => zongLengZB; set => zongLengZB = value; }
        public double ZongReZB { get => zongReZB; set => zongReZB = value; }
        public double WeiHuLZB { get => weiHuLZB; set => weiHuLZB = value; }
        public double RenYuanLZB { get => renYuanLZB; set => renYuanLZB = value; }
        public double XinFengLZB { get => xinFengLZB; set => xinFengLZB = value; }
        public double QiTaLZB { get => qiTaLZB; set => qiTaLZB = value; }
        public double WeiHuRZB { get => weiHuRZB; set => weiHuRZB = value; }
        public double RenYuanRZB { get => renYuanRZB; set => renYuanRZB = value; }
        public double XinFengRZB { get => xinFengRZB; set => xinFengRZB = value; }
        public double QiTaRZB { get => qiTaRZB; set => qiTaRZB = value; }
        public int LaoDongQD { get => laoDongQD; set => laoDongQD = value; }
        public double ShiNeiZDFS { get => shiNeiZDFS; set => shiNeiZDFS = value; }
        /// <summary>
        /// Schedule properties return null until set, since their string fields have no
        /// initialiser.
        /// </summary>
        public string XinFengSJB { get => xinFengSJB; set => xinFengSJB = value; }
        public string RenYuanSJB { get => renYuanSJB; set => renYuanSJB = value; }
        public string ZhaoMingSJB { get => zhaoMingSJB; set => zhaoMingSJB = value; }
        public string DianDongSJB { get => dianDongSJB; set => dianDongSJB = value; }
        public string DianReSJB { get => dianReSJB; set => dianReSJB = value; }
        public string DianZiSJB { get => dianZiSJB; set => dianZiSJB = value; }
        public double DianDongGL { get => dianDongGL; set => dianDongGL = value; }
        public double DianReGL { get => dianReGL; set => dianReGL = value; }
        public double DianZiGL { get => dianZiGL; set => dianZiGL = value; }
        public double RenYuanZS { get => renYuanZS; set => renYuanZS = value; }
        public double YongShuiBZ { get => yongShuiBZ; set => yongShuiBZ = value; }
        public double ZhaoDu { get => zhaoDu; set => zhaoDu = value; }
        public double DianDongTSSYXS { get => dianDongTSSYXS; set => dianDongTSSYXS = value; }
        public double DianReTSSYXS { get => dianReTSSYXS; set => dianReTSSYXS = value; }
        public double DianZiTSSYXS { get => dianZiTSSYXS; set => dianZiTSSYXS = value; }
        public double YunXuSJWDBD { get => yunXuSJWDBD; set => yunXuSJWDBD = value; }
        public double YunXuDJSJWDBD { get => yunXuDJSJWDBD; set => yunXuDJSJWDBD = value; }
        public double YunXuSJXDSDBD { get => yunXuSJXDSDBD; set => yunXuSJXDSDBD = value; }
        public double YunXuDJSJXDSDBD { get => yunXuDJSJXDSDBD; set => yunXuDJSJXDSDBD = value; }
        public double DongJiCNSNSJWD { get => dongJiCNSNSJWD; set => dongJiCNSNSJWD = value; }
        public double DongJiCNSJXDSD { get => dongJiCNSJXDSD; set => dongJiCNSJXDSD = value; }
        /// <summary>
        /// Type and use properties are independent, so a row can hold a use id whose type id does
        /// not match.
        /// </summary>
        public int RoomTypeId { get => roomTypeId; set => roomTypeId = value; }
        public string RoomTypeName { get => roomTypeName; set => roomTypeName = value; }
        public int RoomUseId { get => roomUseId; set => roomUseId = value; }
        public string RoomUseName { get => roomUseName; set => roomUseName = value; }
        /// <summary>
        /// Any string is accepted, including null.
        /// </summary>
        public string Operation { get => operation; set => operation = value; }
        public string LoadId { get => loadId; set => loadId = value; }
    }
}
