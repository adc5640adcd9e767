
namespace WelviVio.BIM
{
    /// <summary>
    /// 火场危险度对应喷头直径表
    /// </summary>
    public class Fire_PtDn
    {
        private int id;
        /// <summary>
        /// Links this row to Fire_Danger.Id; nothing here checks that the referenced row exists.
        /// </summary>
        private int dangerId;
        private int diameter;
        private int sprinklerNum;
        /// <summary>
        /// Defaults to YES, the first enum member, unless set, so rows built without it count as
        /// extra additions.
        /// </summary>
        private AddSprinklerDiameter addInfo;

        /// <summary>
        /// 额外添加喷头信息
        /// </summary>
        public AddSprinklerDiameter AddInfo
        {
            get { return addInfo; }
            set { addInfo = value; }
        }

        /// <summary>
        /// 预计算喷头数量
        /// </summary>
        public int SprinklerNum
        {
            // Stored as given, not recomputed from Diameter or spacing, so it can go stale if
            // those change.
            get { return sprinklerNum; }
            set { sprinklerNum = value; }
        }

        /// <summary>
        /// 喷头直径
        /// </summary>
        public int Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }
        /// <summary>
        /// 火场危险等级外键
        /// </summary>
        public int DangerId
        {
            get { return dangerId; }
            set { dangerId = value; }
        }
        /// <summary>
        /// 主键
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
    }
    /// <summary>
    /// 是否额外添加对应喷头直径信息
    /// </summary>
    public enum AddSprinklerDiameter
    {
        /// <summary>
        /// 是
        /// </summary>
        YES,
        /// <summary>
        /// 否
        /// </summary>
        NO,
    }
}
