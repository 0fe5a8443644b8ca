/*
 * Holds session state: the debug and login flags, whose farm is shown, and a per-type cache of bus
 * messages. CachedMessageDic keeps at most one TMessage per type argument and replaces it on a
 * repeat Add. By default GetMessage removes the entry it returns, so a cached message is consumed
 * once.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameState {
  [UnityEngine.HideInInspector]
  public bool isDebug;
  public bool isLogin;

  public LoginType loginType {
    get {
      // A username of "yk" followed by a remainder that Utils.IsNumberic accepts counts as a
      // visitor. For example, "yk123" gives visitor, and a name not starting with "yk" gives
      // account.
      var isNumberic = KBEngine.KBEngineApp.app.username.StartsWith("yk") &&
        Utils.IsNumberic(KBEngine.KBEngineApp.app.username.Substring(
              "yk".Length
              ));
      return isNumberic ? LoginType.visitor : LoginType.account;
    }
  }

  public FarmState farmState;

  public bool isSelfHome {
    get {
      return farmState == FarmState.self;
    }
  }
    public CachedMessageDic cachedMessages;
    public GameState()
    {
        cachedMessages = new CachedMessageDic();
    }
}

public class CachedMessageDic
{
    Dictionary<Type, CoreFramework.TMessage> dic;
    public CachedMessageDic()
    {
        dic = new Dictionary<Type, CoreFramework.TMessage>();
    }
    /// <summary>
    /// The key is the type argument T, not msg's runtime type, so Add&lt;Simple_Msg&gt;(x) is not
    /// found by GetMessage&lt;ShowMainViewMsg&gt;().
    /// </summary>
    public void Add<T>(CoreFramework.TMessage msg)
    {
        var type = typeof(T);
        if (!dic.ContainsKey(type))
        {
            dic.Add(type, msg);
        }
        else
        {
            Debuger.LogFormat("CachedMessageDic add same key :{0}  remove old data ", type);
            dic.Remove(type);
            dic.Add(type, msg);
        }
    }
    public bool ContainsKey<T>()
    {
        return dic.ContainsKey(typeof(T));
    }
    public T GetMessage<T>(bool needRemove = true)
    {
        if (ContainsKey<T>())
        {
            var type = typeof(T);
            object msg = dic[type];
            if (needRemove)
            {
                dic.Remove(type);
            }
            return (T)msg;
        }
        // Returns default(T), which is null for classes, when nothing is cached under T.
        return default(T);
    }
    public void Remove<T>()
    {
        var type = typeof(T);
        dic.Remove(type);
    }
}
