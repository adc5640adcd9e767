/*
 * Data shapes for parsed JSON and lookup rows. They cover a room with a list of group/key/value
 * parameters and a variant keyed by integer room and room-type ids that also carries an operation
 * string. They also cover a region with name, spelling and coordinates, and a wall-type row with K
 * value, thickness, standard value and a checked flag. Each is a private field behind a
 * pass-through property. No class creates its lists, so Param is null until assigned.
 */
using System.Collections.Generic;

namespace WelviVio.BIM
{
    /// <summary>
    /// 用于解析Json中room的结构对应的类
    /// </summary>
    public class HYSpaceInfo
    {
        private string id;
        private string name;
        /// <summary>
        /// Parameters are kept as string triples with untyped values, so numbers must be parsed by
        /// whoever reads them.
        /// </summary>
        private IList<SpacePara> param;

        public IList<SpacePara> Param { get => param; set => param = value; }
        public string Name { get => name; set => name = value; }
        public string Id { get => id; set => id = value; }
    }
    /// <summary>
    /// 用于解析Json中param的结构对应的类
    /// </summary>
    public class SpacePara
    {
        private string group;
        private string key;
        /// <summary>
        /// Every member is a string, so empty or missing JSON values arrive as empty strings or
        /// null rather than failing here.
        /// </summary>
        private string value;

        public string Group { get => group; set => group = value; }
        public string Key { get => key; set => key = value; }
        /// <summary>
        /// The setter needs this.value because the field and the setter's implicit parameter share
        /// the name value.
        /// </summary>
        public string Value { get => value; set => this.value = value; }
    }
    /// <summary>
    /// Holds the same parameter list as HYSpaceInfo, but identifies the room by integer room and
    /// room-type ids instead of a string id.
    /// </summary>
    public class SpaceParameterInfo
    {
        /// <summary>
        /// 房间类型ID
        /// </summary>
        private int roomTypeId;
        /// <summary>
        /// 房间类型名
        /// </summary>
        private string roomTypeName;
        /// <summary>
        /// 房间ID
        /// </summary>
        private int roomId;
        /// <summary>
        /// 房间名
        /// </summary>
        private string roomName;
        /// <summary>
        /// 操作
        /// </summary>
        private string operation;
        /// <summary>
        /// 参数集合
        /// </summary>
        private IList<SpacePara> param;
        public int RoomTypeId { get => roomTypeId; set => roomTypeId = value; }
        public string RoomTypeName { get => roomTypeName; set => roomTypeName = value; }
        public int RoomId { get => roomId; set => roomId = value; }
        public string RoomName { get => roomName; set => roomName = value; }
        public string Operation { get => operation; set => operation = value; }
        public IList<SpacePara> Param { get => param; set => param = value; }
    }
    /// <summary>
    /// 用于解析地区坐标的类
    /// </summary>
    public class RegionArea
    {
        /// <summary>
        /// Integer type id exposed as RTypeId, with no check of its value.
        /// </summary>
        private int rTypeId;
        //拼音
        private string spelling;
        //区域名字
        private string name;
        //纬度
        private double latitude;
        //经度
        private double longitude;
        //待用
        private double shape3;
        /// <summary>
        /// Shape3 and Shape4 are stored but never read here. The property comments label Shape4 as
        /// the first spare and Shape3 as the second.
        /// </summary>
        private double shape4;
        /// <summary>
        /// 纬度
        /// </summary>
        public double Latitude { get => latitude; set => latitude = value; }
        /// <summary>
        /// 经度
        /// </summary>
        public double Longitude { get => longitude; set => longitude = value; }
        /// <summary>
        /// 空余属性1
        /// </summary>
        public double Shape4 { get => shape4; set => shape4 = value; }
        /// <summary>
        /// 空余属性2
        /// </summary>
        public double Shape3 { get => shape3; set => shape3 = value; }
        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get => name; set => name = value; }
        /// <summary>
        /// 拼音
        /// </summary>
        public string Spelling { get => spelling; set => spelling = value; }
        public int RTypeId { get => rTypeId; set => rTypeId = value; }
        
    }
    /// <summary>
    /// 面积热比对墙类型的类
    /// </summary>
    public class  HeatRatio 
    {
        /// <summary>
        /// 墙名
        /// </summary>
        private string wallName;
        /// <summary>
        /// K值
        /// </summary>
        private double kValue;
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// 墙厚
        /// </summary>
        private int layerThick;
        /// <summary>
        /// 标准值
        /// </summary>
        private double standardValue;

        /// <summary>
        /// StandardValue is kept beside KValue. Nothing here compares the two.
        /// </summary>
        public double StandardValue { get => standardValue; set => standardValue = value; }
        /// <summary>
        /// Layer thickness is an int here, while SetWallThick holds thickness as a double.
        /// </summary>
        public int LayerThick { get => layerThick; set => layerThick = value; }
        /// <summary>
        /// IsChecked defaults to false until set.
        /// </summary>
        public bool IsChecked { get => isChecked; set => isChecked = value; }
        public double KValue { get => kValue; set => kValue = value; }
        public string WallName { get => wallName; set => wallName = value; }
    }
}
