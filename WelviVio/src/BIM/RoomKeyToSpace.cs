/*
 * One row linking a room key string to a room use id and name, with a key id and an operation
 * string, all exposed as plain get/set properties.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 房间对HAVC的类，维护数据库一张表与之相关
    /// </summary>
   public class RoomKeyToSpace
    {
        private string keyId;
        private string roomKey;
        private string roomUseName;
        private int roomUseId;
        private string opetation;
        /// <summary>
        /// keyId is a string while roomUseId is an int.
        /// </summary>
        public string KeyId { get => keyId; set => keyId = value; }
        public string RoomKey { get => roomKey; set => roomKey = value; }
        public string RoomUseName { get => roomUseName; set => roomUseName = value; }
        public int RoomUseId { get => roomUseId; set => roomUseId = value; }
        public string Opetation { get => opetation; set => opetation = value; }
    }
}
