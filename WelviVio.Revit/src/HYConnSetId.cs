/*
 * Holds the six Revit ids a connection step needs: a system id and a pipe-type id each for supply,
 * return and sanitary drainage. No field has an initializer, so each starts as null, and the
 * setters accept any ElementId without checking that it exists in a document.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYConnSetId
    {
        /// <summary>
        /// 冷热源供水风管枚举Id
        /// </summary>
        private ElementId supplySysId;
        /// <summary>
        /// The system id and the pipe-type id for the same service are set separately, and nothing
        /// keeps a pair consistent.
        /// </summary>
        public ElementId SupplySysId
        {
            get { return supplySysId; }
            set { supplySysId = value; }
        }

        /// <summary>
        /// 冷热源供水管类型枚举Id
        /// </summary>
        private ElementId supplyPipeTypeId;
        public ElementId SupplyPipeTypeId
        {
            get { return supplyPipeTypeId; }
            set { supplyPipeTypeId = value; }
        }

        /// <summary>
        /// 冷热源回水风管枚举Id
        /// </summary>
        private ElementId returnSysId;
        public ElementId ReturnSysId
        {
            get { return returnSysId; }
            set { returnSysId = value; }
        }

        /// <summary>
        /// 冷热源回水管类型枚举Id
        /// </summary>
        private ElementId returnPipeTypeId;
        public ElementId ReturnPipeTypeId
        {
            get { return returnPipeTypeId; }
            set { returnPipeTypeId = value; }
        }

        /// <summary>
        /// 卫生器具排水风管枚举Id
        /// </summary>
        private ElementId sanitarySysId;
        /// <summary>
        /// The sanitary pair is independent of the supply and return pairs; nothing requires all
        /// six ids to be set together.
        /// </summary>
        public ElementId SanitarySysId
        {
            get { return sanitarySysId; }
            set { sanitarySysId = value; }
        }

        /// <summary>
        /// 卫生器具排水管类型枚举Id
        /// </summary>
        private ElementId sanitaryPipeTypeId;
        public ElementId SanitaryPipeTypeId
        {
            get { return sanitaryPipeTypeId; }
            set { sanitaryPipeTypeId = value; }
        }
    }
}
