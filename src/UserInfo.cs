/*
 * Keeps the logged-in account's profile and currency balances as a framework model, with static
 * callbacks for changes. Each currency setter stores its value and, when onEcomomicsChanged has a
 * subscriber, queues a call on the main thread through Loom with that currency's name.
 * GenInstanceFromData copies server account data into a model, converting currency amounts with
 * GameTool.ChangeMonkeyValue, then invokes onUserinfoChanged.
 */
using CoreFramework;
using System.Collections.Generic;
using System;
using UnityEngine;

public class UserInfo : CoreFramework.Model {
    public static Action<string> onEcomomicsChanged;
    public static Action onUserinfoChanged;

    /// <summary>
    /// Returns the first stored UserInfo; while none exists, each access builds a new object rather
    /// than returning a shared one.
    /// </summary>
    public static UserInfo instance {
        get {
            if (First<UserInfo>() == null)
                return new UserInfo();//防空指针;
            return First<UserInfo>();
        }
    }
    public string account;
    public ulong dbid;
    public int FirstLogin;
    public string nickname;
    public Gender gender;
    public int picIndex;
    public int isFirstRecharge;
    public int seed;
    public int phoenix;
    public long skin;
    /// <summary>
    /// Derived from nickname and gender, separate from the FirstLogin number sent by the server.
    /// </summary>
    public bool firstLogin {
        get {
            return StringExtension.IsNullOrEmpty(nickname) || gender == Gender.none;
        }
    }
    private static List<ulong> _userDbid;
    /// <summary>
    /// Built once on first access with the dbid of instance at that moment; later changes to dbid
    /// are not reflected.
    /// </summary>
    public static List<ulong> UserDbid {
        get {
            if (_userDbid == null) {
                _userDbid = new List<ulong>();
                _userDbid.Add(UserInfo.instance.dbid);
            }
            return _userDbid;
        }
    }

    public long _coins;
    public long coins {
        get { return _coins; }
        // Notifies even when the value is unchanged; the callback runs later on the main thread,
        // not inside this setter.
        set {
            _coins = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged.Invoke("coins"));
        }
    }

    public double _ecoins;
    public double eCoins {
        get { return _ecoins; }
        set {
            _ecoins = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged.Invoke("eCoins"));
        }
    }

    public double _eggs;
    public double eggs {
        get { return _eggs; }
        set {
            _eggs = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged.Invoke("eggs"));
        }
    }


    public double _atms;
    public double atms {
        get { return _atms; }
        set {
            _atms = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged.Invoke("atms"));
        }
    }

    public double _diamonds;
    public double diamonds {
        get { return _diamonds; }
        set {
            _diamonds = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged.Invoke("diamonds"));
        }
    }

    public double _yuan;
    public double yuan {
        get { return _yuan; }
        set {
            _yuan = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged.Invoke("yuan"));
        }
    }

    /// <summary>
    /// Assigns balances through their setters, so each queues its own notification before
    /// onUserinfoChanged is invoked synchronously at the end. coins is cast without conversion,
    /// while the other five balances go through ChangeMonkeyValue.
    /// </summary>
    public static void GenInstanceFromData(UserInfo model, KBEngine.ACCOUNT_DATA data, ulong dbid) {
        model.nickname = data.name;
        model.gender = (Gender)data.gender;
        model.picIndex = (int)data.Icon;
        model.dbid = dbid;
        model.FirstLogin = data.FirstLogin;
        model.isFirstRecharge = data.FirstRecharge;
        model.coins = (long)data.money;
        model.skin = (long)data.skin; //皮肤
        model.diamonds = GameTool.ChangeMonkeyValue(2, data.diamond);
        model.eCoins = GameTool.ChangeMonkeyValue(4, data.eglod);
        model.yuan = GameTool.ChangeMonkeyValue(3, data.kglod);
        model.eggs = GameTool.ChangeMonkeyValue(6, data.JiDang);
        model.atms = GameTool.ChangeMonkeyValue(7, data.ATM);
        Debug.Log(model.ToString());
        onUserinfoChanged.Invoke();
        Debuger.Log(model.ToString());
    }

    /// <summary>
    /// Updates only gender and picIndex and raises no callback.
    /// </summary>
    public static void GenInstanceFromData(UserInfo model, KBEngine.ACCOUNT_DATA data) {
        model.gender = (Gender)data.gender;
        model.picIndex = (int)data.Icon;
    }

    public override string ToString() {
        return string.Format("[UserInfo: nickname = {0} gender={1}" +
        "  icon= {2} dbid ={3}, coins={4}, eCoins={5}, eggs={6}, yuan={7},fristLogin={8},skin={9}]",
                            nickname, gender, picIndex, dbid, coins, eCoins, eggs, yuan, FirstLogin, skin);
    }
}
