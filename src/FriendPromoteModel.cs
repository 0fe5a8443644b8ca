/*
 * Holds a suggested friend's nickname, dbid, gender and icon from a KBEngine FRIEND_INFO2 record,
 * builds the gender/icon pair lazily for the sprite name, and orders instances by dbid.
 */
using System;
using CoreFramework;

public class FriendPromoteModel : Model, IComparable<FriendPromoteModel>
{
    public string nickName = string.Empty;
    public long dbid;
    public int icon;
    public int Gender;
    private GenderAndIcon _gi;

    public FriendPromoteModel(KBEngine.FRIEND_INFO2 info)
    {
        Refresh(info, NotifyViewType.show);
    }

    public string iconStr
    {
        get
        {
            return GameTool.GetSpriteNameByGenderAndIndex(gi);
        }
    }

    public GenderAndIcon gi
    {
        get
        {
            if (_gi == null)
            {
                // Gender 1 maps to boy and every other value to girl.
                global::Gender gender = this.Gender == 1 ? global::Gender.boy : global::Gender.girl;
                _gi = new GenderAndIcon(gender, this.icon);
            }
            return _gi;
        }
    }

    public void Refresh(KBEngine.FRIEND_INFO2 info, NotifyViewType nt)
    {
        // Copies the server fields; nt is not used in this method.
        nickName = info.Name;
        this.Gender = info.gender;
        icon = (int)info.Icon;
        dbid = (Int64)info.DBID;
    }

    public int CompareTo(FriendPromoteModel target)
    {
        // Ascending by dbid.
        return dbid.CompareTo(target.dbid);
    }
}
