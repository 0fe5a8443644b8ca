/*
 * Holds one friend's profile and farm interaction flags, filled from KBEngine FRIEND_INFO by the
 * constructor and by each Refresh, and kept in the shared Model registry reached through All and
 * AllSort. Refresh queues NotifyChange through Loom to run on the main thread. The gender/icon
 * pair and the invite-time table are built lazily, and CompareTo orders friends for display.
 */
using System;
using System.Collections.Generic;
using KBEngine;
using CoreFramework;

public class FriendModel : Model, IComparable<FriendModel>
{
    public string uid;          //唯一id
    public long DBId;           //dbid

    public string Account;
    public int Gender;
    public long Gamecash;       //金币
    public string nickname;     //昵称
    public int icon;            //头像
    public int Stolencode;      //是否可以偷取
    public int CanStroke;//是否我的好友可以停留
    public bool invited;        //是否已被我邀请
    public bool agreed;         //是否已允许陪伴
    public bool hasGuardian;    //我的好友是否有守护兽
    public int Online;          //是否在线
    private Dictionary<long, int> _isInviteTime;
    public Dictionary<long, int> IsInviteTime
    {
        get
        {
            // Built once on first read with a 0 entry for every other registered friend, keyed by
            // DBId; friends registered later are absent unless the setter replaces the dictionary.
            if (_isInviteTime == null)
            {
                _isInviteTime = new Dictionary<long, int>();
                FriendModel.All.ForEach(x =>
                {
                    if (x.DBId != DBId)
                    {
                        _isInviteTime.Add(x.DBId, 0);
                    }
                });
            }
            return _isInviteTime;
        }
        set
        {
            _isInviteTime = value;
        }
    }
    private GenderAndIcon _gi;
    public GenderAndIcon gi
    {
        get
        {
            if (_gi == null)
            {
                // Gender 1 maps to boy and every other value to girl; the pair stays cached until
                // Refresh clears _gi.
                global::Gender gender = this.Gender == 1 ? global::Gender.boy : global::Gender.girl;
                _gi = new GenderAndIcon(gender, this.icon);
            }
            return _gi;
        }
    }

    public string iconStr
    {
        get
        {
            return GameTool.GetSpriteNameByGenderAndIndex(gi);
        }
    }

    public FriendModel(FRIEND_INFO info)
    {
        // A new friend is refreshed at once with the show notification type.
        Refresh(info, NotifyViewType.show);
    }

    public bool canStole
    {
        get
        {
            return (this.Stolencode == (int)GStealCode.canStealSucceed);
        }
    }

    public static void DeleteAllFriendModle()
    {
        FriendModel.All.ForEach(model =>
        {
            model.Delete();
        });
    }

    public void Refresh(FRIEND_INFO info, NotifyViewType type)
    {
        this.uid = info.uid;
        this.DBId = (Int64)info.DBID;
        this.nickname = info.Name;
        this.icon = (int)info.Icon;
        this.Gender = info.gender;
        // Clears the cached pair so gi is rebuilt from the new gender and icon.
        _gi = null;
        this.Online = info.online;
        this.Stolencode = info.CanSteal;
        this.CanStroke = info.CanStroke;
        // invited is true only when Accept equals 1; agreed and hasGuardian are not set here.
        this.invited = (info.Accept == 1);
        Loom.QueueOnMainThread(() =>
        {
            NotifyChange(type);
        }, 0F);
    }

    public static List<FriendModel> All
    {
        get
        {
            return Model.GetAll<FriendModel>();
        }
    }

    public static string GetNicknameByAccount(Int64 Dbid)
    {
        string nickname = "no one";
        // Scans every friend and keeps the last match; "no one" is returned when no DBId matches.
        All.ForEach(fInfo =>
        {
            if (fInfo.DBId == Dbid)
                nickname = fInfo.nickname;
        });

        return nickname;
    }

    public static List<FriendModel> AllSort
    {
        get
        {
            return Model.GetAll<FriendModel>(true);
        }
    }

    public override string ToString()
    {
        return string.Format("[FriendInfo: uid={0}, dbid = {1} name={2} icon={3} gender={4} online={5} invited={6} agreed={7} Stolencode={8}CanStroke={9} ]", uid, this.DBId, nickname, icon, this.Gender, Online, invited, agreed, this.Stolencode, this.CanStroke);
    }
    public int CompareTo(FriendModel target)
    {

        int aa;
        // Online is compared in reverse, so higher values sort first; ties fall back to invited,
        // where false sorts before true, e.g. of two online friends the uninvited one comes first.
        if (Online.CompareTo(target.Online) != 0)
        {
            aa = Online.CompareTo(target.Online) * -1;
        }
        else if (invited.CompareTo(target.invited) != 0)
        {
            aa = invited.CompareTo(target.invited);
        }
        else
        {
            aa = 0;
        }

        return aa;
    }
}
