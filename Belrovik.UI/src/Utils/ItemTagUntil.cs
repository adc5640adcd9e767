/*
 * Static helpers that unpack UI item tags, either CheckType or CheckItemData objects, into type
 * ids, item ids and joined keys.
 */
using Belrovik.UI.TreeListViewData;

namespace Belrovik.UI.Utils
{
    public class ItemTagUntil
    {
        public static bool TagIsCheckType(object obj)
        {
            bool bIsType = false;
            if (obj is CheckType)
            {
                bIsType = true;
            }
            return bIsType;
        }

        /// <summary>
        /// Returns 10 when obj is not a CheckType.
        /// </summary>
        public static ushort TypeTagToTypeId(object obj)
        {
            ushort nTypeId = 10;
            if (obj is CheckType)
            {
                CheckType cType = obj as CheckType;
                if (cType != null)
                {
                    nTypeId = System.Convert.ToUInt16(cType.TypeId);
                }
            }
            return nTypeId;
        }
        /// <summary>
        /// Each ItemTag helper casts with as, so a tag that is not CheckItemData becomes null and
        /// the member access throws NullReferenceException.
        /// </summary>
        public static ushort ItemTagToItemId(object itemTag)
        {
            CheckItemData cChkItemInfo = itemTag as CheckItemData;
            return cChkItemInfo.ItemId;
        }
        public static ushort ItemTagToTypeId(object itemTag)
        {
            CheckItemData cChkItemInfo = itemTag as CheckItemData;
            return cChkItemInfo.TypeId;
        }
        public static ushort ItemTagToZoomType(object itemTag)
        {
            CheckItemData cChkItemInfo = itemTag as CheckItemData;
            return cChkItemInfo.ZoomType;
        }
        /// <summary>
        /// Joins the ids with the same StringJoinUntil helper that builds CheckResultCounter keys,
        /// here passing the numeric ids.
        /// </summary>
        public static string ItemTagToTypeItemString(object itemTag)
        {
            CheckItemData cChkItemInfo = itemTag as CheckItemData;
            return StringJoinUntil.GetSubJoinString(cChkItemInfo.TypeId,cChkItemInfo.ItemId);
        }
    }
}
