/*
 * Extends the friend promote record with a message type cast from the server FRIEND_INFO2 data. It
 * also gives an ordering for sorting these messages.
 */
using System;
using UnityEngine;


public class FriendMessageModel : FriendPromoteModel,IComparable<FriendMessageModel> {
    public FriendMessageType messageType;

    public FriendMessageModel(KBEngine.FRIEND_INFO2 info) : base(info) {
        this.messageType = (FriendMessageType)info.MessageType;
    }

    /// <summary>
    /// Orders by messageType descending, then by dbid ascending; when both match it returns 1, so
    /// two entries never compare as equal. Example: types 2 and 1 put the type 2 message first, and
    /// equal types with dbids 5 and 9 put 5 first.
    /// </summary>
    public int CompareTo(FriendMessageModel other) {
        int result;

        int messageTypeCompare = this.messageType.CompareTo(other.messageType);
        int dbidCompare = dbid.CompareTo(other.dbid);

        if (messageTypeCompare != 0) {
            result = messageTypeCompare * -1;
        }
        else if (messageTypeCompare != 0) {
            result = messageTypeCompare * -1;
        }
        else if (dbidCompare != 0) {
            result = dbidCompare;
        }
        else  {
            result = 1;
        }

      
        return result;
    }

    public override string ToString() {
        return string.Format("FriendMessageModel : dbid:{0} nickname:{1} icon:{2} gender:{3} messageType:{4}", dbid, nickName, icon, this.Gender, messageType);
    }
}
