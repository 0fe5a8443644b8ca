/// <summary>
/// Holds two process-wide static stores: a lazily created dictionary from long to bool, and the
/// current StealManInfo. GenInstanceFromData replaces that StealManInfo with one built from a
/// KBEngine ACCOUNT_DATA record and a dbid, then notifies a ChangedSceneBgMsg carrying the item
/// description for that account's skin. The gi property builds its GenderAndIcon once per instance
/// from gender and picIndex.
/// </summary>
public class IsInviteStealFriend {

    private static System.Collections.Generic.Dictionary<long,bool> _instance;
    public static System.Collections.Generic.Dictionary<long,bool> isInviteStealFriends {
        get {
        if (_instance == null) {
            _instance = new System.Collections.Generic.Dictionary<long,bool>();
        }
        return _instance;
        }
        // Assigning null is allowed, because the getter then creates a fresh empty dictionary on
        // the next read.
        set { _instance = value; }
    }


}

/// <summary>
/// 好友个人内容单例
/// </summary>
public class StealManInfo {
  public string account;
  public ulong dbid;
  public string nickname;
  public Gender gender;
  public int picIndex;
  public long coins;
  public long skin;

  private static StealManInfo _instance;

  public static StealManInfo instance {
    get { return _instance; }
  }

  public static void GenInstanceFromData(KBEngine.ACCOUNT_DATA data, ulong dbid) {
    _instance = new StealManInfo();
    _instance.nickname = data.name;
    _instance.gender = (Gender)data.gender;
    _instance.picIndex = (int)data.Icon;
    _instance.dbid = dbid;
    _instance.skin = (long)data.skin;
    _instance.coins = (long)data.money;
        UnityEngine.Debug.Log("skin=" + _instance.skin + "dbid=" + _instance.dbid);
        int skin;
        // Looks up the account's skin uuid among ItemFriendModel.All and uses item id 7001 when
        // nothing matches, otherwise the matching entry's itemId.
        if (ItemFriendModel.All.Find((x)=>{ return x.uuid == _instance.skin; })==null)
            skin = 7001;
        else
            skin = ItemFriendModel.All.Find((x) => { return x.uuid == _instance.skin; }).itemId;
        CoreFramework.TMessage.Notify(new ChangedSceneBgMsg() { itemInfo = ItemDesc.GetItemDescByItemId(skin)}, true);
    }

  GenderAndIcon _gi;
  public GenderAndIcon gi {
    get {
      if (_gi == null) {
        _gi = new GenderAndIcon(gender, picIndex);
      }
      return _gi;
    }
  }
}
