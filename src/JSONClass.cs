/*
 * Plain serializable record classes for configuration tables and saved user data, whose fields are
 * mostly filled from outside and only read here. Lookups such as GetItemDescByItemId,
 * GetIDWishRes, ItemDesc's art properties, ProductDesc.Icon and PetDesc.Name do a linear List.Find
 * over lists held in GameService.data, so those lists must be loaded first; only PetDesc.Name
 * keeps its result. String columns such as ItemDesc.ItemType and ProductDesc.Type become enums
 * through fixed text comparisons. PushCache is the stateful class: Init builds the read-notice
 * dictionary and its FastSecurityFile, and Add, ResetDic, RemoveType, Save and Clear then edit and
 * persist that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Utils;
using UnityEngine;

/// <summary>
/// Persisted login settings; the five-argument constructor stores the entered credentials and
/// flags, while the one-argument constructor sets only buildTimeStr, leaving the credential fields
/// null and both flags false.
/// </summary>
[Serializable]
class UserData            //需要序列化的类
{
    public string guestAccount;
    public string userAccount; //值为输入的账号
    public string userPassword;//值为输入的密码
    public bool rememberPwd = false;
    public bool autoLogin = false;
    public string buildTimeStr;//本次客户端打包时间。为了比较是否是新的打包,如果不相等需要清除与本地打包不一致的本地化字符。

    public UserData(string guestAccount, string userAccount, string userPassword, bool remeberPwd, bool autoLogin)
    {
        this.guestAccount = guestAccount;
        this.userAccount = userAccount;
        this.userPassword = userPassword;
        this.rememberPwd = remeberPwd;
        this.autoLogin = autoLogin;
    }

    //存储本次客户端打包时间
    public UserData(string buildTimeStr)
    {
        this.buildTimeStr = buildTimeStr;
    }
}

[Serializable]
public class UserOtherData
{

    public int SkinItemId=0;

    static UserOtherData _instands=null;
    public UserOtherData() { }
    /// <summary>
    /// Creates the shared instance on first read and returns that same object afterwards; the
    /// public constructor still allows separate instances that this property never returns.
    /// </summary>
    public static UserOtherData Instands { get { if (_instands == null) { _instands = new UserOtherData(); } return _instands; } }
}

#region ItemDesc
[Serializable]
public class ItemUseDesc
{
    public int ID;
    public string UseType;
    public int[] Value;
    public string[] StrValue;

    public ItemUseDesc() { }
    public override string ToString()
    {
        return string.Format("[ItemUse] ID:{0} UseType:{1} Value:{2}", ID, UseType, Value);
    }
}
[Serializable]
public class LandTypeDesc
{
    public int ID;
    public string LandType;
    public int Value;
    public int useNum;
    public int priceType;
    public int[] output;
    public int[] earnings;
    public int[] StealHarvest;

    public LandTypeDesc() { }
}
[Serializable]
public class PetSelfDesc
{
    public int ID;
    public int radius;
    public int frequence;
    public int[] GenMinMax;
    public int[] GenIDList;
    public int[] SpeMinMax;
    public int SpeProb;
    public int[] SpeIDList;
    public int[] SpeProbList;
    public int probability;
    public int PetMaxNum;

    public PetSelfDesc() { }
}
[Serializable]
public class LandSeedDesc
{
    public int ItemID;
    public int outputID;
    public int[] stage;
    public int[] time;
    public string[] stageName;

    public LandSeedDesc() { }
}

[Serializable]
public class TaskInfo
{
    public int ID;
    public string TaskType;
    public int[] awardType;
    public int[] awardValue;
    public string Des;

    public TaskInfo() { }
}
[Serializable]
public class WishRes
{
    public int ID;
    public int[] ItemIDList;
    public string[] skinBgRes;
    public string SpriteIDName;
    public WishRes() { }
    /// <summary>
    /// Treats ItemIDList and skinBgRes as parallel arrays and returns the skinBgRes entry at the
    /// first position of Itemid. If Itemid is absent, index stays 0, so the first entry comes back:
    /// ItemIDList {5, 9} with Itemid 9 gives skinBgRes[1], and with Itemid 7 gives skinBgRes[0].
    /// </summary>
    public string GetItemSprite(int Itemid)
    {
        int index = 0;
        for (int i = 0; i < ItemIDList.Length; i++)
        {
            if (Itemid == ItemIDList[i])
            {
                index = i;
                Debuger.Log("IdIndex=" + index);
                break;
            }
        }
        Debuger.Log("skinBgRes=" + skinBgRes[index]);
        return skinBgRes[index];

    }

    //通过id获取WishRes
    public static WishRes GetIDWishRes(int id)
    {
        // List.Find yields null when no row has this ID, so callers get null for an unknown id.
        WishRes wishinfo = GameService.data.wishResInfoList.Find((x) => (x.ID == id));

        return wishinfo;
    }
}
/// <summary>
/// Name/value configuration pair whose GetValue formats numeric values for display.
/// </summary>
[Serializable]
public class PeizhiRes
{
    public string Name;
    public string Vaule;
    string getValue;
    public string GetValue
    {
        get
        {
            // The formatted text is cached in getValue, but an empty result is not kept, so an
            // empty Vaule is evaluated again on every read.
            if (string.IsNullOrEmpty(getValue))
            {

                float a;
                if (float.TryParse(Vaule, out a))
                {
                    // Whole numbers print without decimals and others with two: "3" gives 300 %
                    // 100 == 0 and prints "3", while "2.5" gives 250 % 100 == 50 and prints
                    // "2.50". Text that does not parse as a float is returned as it stands.
                    if (a * 100 % 100 == 0)
                        getValue = a.ToString("f0");
                    else
                        getValue = a.ToString("f2");
                }
                else
                {
                    getValue = Vaule;
                }
            }
            return getValue;
        }
    }
}

//物品表
[Serializable]
public class ItemDesc
{
    public int ID;
    public string ItemName;
    public string ItemType;
    public int IsOverlay;
    public int IsUse;
    public int[] CanUseID;
    public int[] EffectID;
    public int[] property;
    public int[] property2;
    #region 用到的ArtRes内容
    /// <summary>
    /// Finds the art row whose Itemid equals this item's ID; each property below repeats this
    /// linear search on every read instead of storing the row.
    /// </summary>
    ArtResInfo ArtResInfo
    {
        get
        {
            return GameService.data.artResInfoList.Find(item => item.Itemid == ID);
        }
    }
    public string ItemIconRes
    {
        get { return ArtResInfo.itemRes; }
    }
    public string RankIconRes
    {
        get { return ArtResInfo.rankRes; }
    }
    public string[] SkinBgRes
    {
        get { return ArtResInfo.skinBgRes; }
    }
    public string[] SkinPosRes
    {
        get { return ArtResInfo.skinPosRes; }

    }
    public string[] SkinBtnPosRes
    {
        get { return ArtResInfo.skinBtnPosRes; }
    }
    public string[] SkinBtnAniSprites
    {
        get { return ArtResInfo.resArray; }
    }
    #endregion
	
    public ItemInfoType itemInfoType
    {
        get
        {
            // Maps ItemType to ItemInfoType by exact string comparison. Text that matches no
            // branch falls back to seed, the same value an explicit seed row gets, and two
            // different texts both lead to feedProps.
            var inst = ItemInfoType.seed;
            if (ItemType == "种子")
            {
                inst = ItemInfoType.seed;
            }
            else if (ItemType == "化肥")
            {
                inst = ItemInfoType.fertilizer;
            }
            else if (ItemType == "宠物道具")
            {
                inst = ItemInfoType.feedProps;
            }
            else if (ItemType == "宠物")
            {
                inst = ItemInfoType.pet;
            }
            else if (ItemType == "宝宝")
            {
                inst = ItemInfoType.baby;
            }
            else if (ItemType == "货币")
            {
                inst = ItemInfoType.coinPackage;
            }
            else if (ItemType == "管家")
            {
                inst = ItemInfoType.guardian;
            }
            else if (ItemType == "皮肤")
            {
                inst = ItemInfoType.skin;
            }
            else if (ItemType == "饲料")
            {
                inst = ItemInfoType.fodder;
            }
            else if (ItemType == "xxx")
            {
                inst = ItemInfoType.feedProps;
            }
            else if (ItemType == "兑换券")
            {
				 inst = ItemInfoType.certificate;
            }
            else if (ItemType == "果实")
            {
                inst = ItemInfoType.fruit;
            }
            else if (ItemType == "礼包")
            {
                inst = ItemInfoType.present;
            }
            return inst;
        }
    }
    public static ItemDesc GetItemDescByItemId(int itemId)
    {
        // Linear search of GameService.data.itemDescList; returns null when no row has this ID.
        return GameService.data.itemDescList.Find(item => item.ID == itemId);
    }
}
//物品效果表
[Serializable]
public class ItemEffectDesc
{
    public int ID;
    public string EffectType;
    public int[] Value;

    public ItemEffectDesc() { }
}
//商品表
[Serializable]
public class ProductDesc
{
    public int ID;
    public int ItemID;
    public string Name;
    public string Type;
    public int priceType;
    public int Value;
    public string Desc;
    public double priceValue;
    public int Num;
    public int[] limitTime;
    public int[] activityTime;
    public int activityValue;
    public int order;
    public int Pay;
    public string ShowTime;
    public string ShowGet;

    #region ArtRes个图标等
    public string Icon {
        get
        {
            // Matches ArtResInfo.id against this product's ID rather than its ItemID, so the art
            // list needs a row whose id equals the product ID.
            var inst = GameService.data.artResInfoList.Find(info => info.id == ID).shopRes;
            return inst;
        }
    }
    #endregion

    public ProductType productType
    {
        get
        {
            // Starts from coinPackage, which is the result for any unlisted Type unless ItemID is
            // 2. The ItemID test runs only after every Type comparison has failed, so a listed
            // Type wins even when ItemID is 2.
            var inst = ProductType.coinPackage;
            if (Type == "种子")
            {
                inst = ProductType.seed;
            }
            else if (Type == "化肥")
            {
                inst = ProductType.fertilizer;
            }
            else if (Type == "管家")
            {
                inst = ProductType.guardian;
            }
            else if (Type == "皮肤")
            {
                inst = ProductType.skin;
            }
            else if (Type == "宠物道具")
            {
                inst = ProductType.props;
            }
            else if (Type == "宠物")
            {
                inst = ProductType.pet;
            }
            else if (Type == "饲料")
            {
                inst = ProductType.fodder;
            }
            else if (Type == "金鸡道具")
            {
                inst = ProductType.feedProps;
            }
            else if (ItemID == 2)//itemid = 2 为钻石
            { 
                inst = ProductType.diamond;

            }
            return inst;
        }
    }

    /// <summary>
    /// Filters productDescList by the derived productType and splits the result on priceType 6. A
    /// normal query drops rows with priceType 6, and an isEggShop query keeps only those rows, so a
    /// seed row with priceType 6 appears only when isEggShop is true.
    /// </summary>
    public static List<ProductDesc> GetProductInfosByType(ProductType productType,bool isEggShop=false)
    {
        return GameService.data.productDescList.FindAll((pInfo) =>
        {
            if (isEggShop==false&&pInfo.productType == productType&&(int)pInfo.priceType!=6)
                return true;
          else  if (isEggShop == true && pInfo.productType == productType && (int)pInfo.priceType == 6)
                return true;
            return false;
        });
    }
    /// <summary>
    /// Returns every product whose priceType is 6, whatever its productType.
    /// </summary>
    public static List<ProductDesc> GetProductInfosByPriceType()
    {
        return GameService.data.productDescList.FindAll((pInfo) =>
        {
            if ((int)pInfo.priceType == 6)
                return true;
            return false;
        });
    }
}
//农场信息
[Serializable]
public class FarmInfo
{
    public int ID;
    public int priceType;
    public int Value;
    public int StrokeCD;
    public FarmInfo() { }
}
//管家参数表
[Serializable]
public class GuardianDesc
{
    public int ID;
    public int delTime;
    public int[] timeInterval;
    public int probability;
};
//获取通知
[Serializable]
public class SysMessageDesc
{
    public int ID;
    public string Type;
    public string message;
    public string SubType;
}

//摇钱树
[Serializable]
public class ShakeTreeDesc
{
    public int ItemID;
    public int CD;
    public int[] num;
    public int[] Harvest;//收获

    public int[] deltime;
}
#endregion
[Serializable]
public class ArtResInfo
{
    public int id;
    public int Itemid;//物品id
    public int[] stageArray;
    public string itemRes;
    public string rankRes;
    public string shopRes;
    public string[] skinBgRes;
    public string[] skinPosRes;
    public string[] resArray;

    public string[] skinBtnPosRes;
}


//各状态下时长配置信息
[Serializable]
public class TreeStateDurationInfo
{
    public int Stage;//状态
    public string Min;//持续时间
    public TreeState treeState
    {
        // Casts Stage straight to TreeState with no range check, so Stage values must follow that
        // enum's numbering.
        get { return (TreeState)Stage; }
    }
}
//好友状态表
[Serializable]
public class FriendStateInfo
{
    public string[] Invite;//主角请求方式图标 字符串宣纸
    public string[] Agree;//主角反馈方式图标 字符串数组
}

//偷地相关信息
[Serializable]
public class StoleLandInfo
{
    public int Landnumber;//可偷地块数
    public float Ecash;//偷地玉米
    public override string ToString()
    {
        return string.Format("[StoleLandInfo  landindex:{0}  ecash:{1}]", Landnumber, Ecash);
    }
}
#region 许愿树的物品
[Serializable]
public class WishTreeInfo
{
    public int ID; //表ID
    public string title; //花瓶的名字
    public int FreeProb; //免费的预率
    public int PayProb; //收费的预率
    public int[] FreeNum; //种子数量的范围（随机产生）
    public int[] PayNum;  //宠物数量的范围（随机产生）
    public int[] ItemIDList; //物品ID表
}
#endregion

#region 偷摇钱树回调类
[Serializable]
public class AcceptShakeResp
{
    public int IsFull;
    public int IsEnd;
}
#endregion


#region AR配置
public class ARSpotInfo
{
    public string position;
    public PetType petType;
    /// <summary>
    /// Casts the raw type number to PetType without validation, then logs ToString. That call
    /// already evaluates petDesc, so building a spot may search GameService.data.petDetails.
    /// </summary>
    public ARSpotInfo(string pos, int type)
    {
        position = pos;
        petType = (PetType)type;

        Debuger.Log("ARSpotInfo create(): " + ToString());
    }

    public bool isKYTB
    {
        get { return GameTool.IsKYTB(petType); }
    }

    public bool isGold
    {
        get { return petType == PetType.goldCock; }
    }

    public PetDesc petDesc
    {
        get
        {
            // For KYTB or goldCock types, each read builds a new PetDesc whose ID is the pet type
            // number and whose Name is fixed: the default name, replaced for yuan, tong, bao and
            // goldCock. Because Name is assigned here, PetDesc never looks it up in itemDescList.
            // Every other type is looked up in petDetails and gives null when no row matches.
            if (isKYTB || isGold)
            {
                PetDesc petDesc = new PetDesc();
                petDesc.ID = (int)petType;
                petDesc.Name = "小开";
                if (petType == PetType.yuan)
                {
                    petDesc.Name = "小元";
                }
                else if (petType == PetType.tong)
                {
                    petDesc.Name = "小通";
                }
                else if (petType == PetType.bao)
                {
                    petDesc.Name = "小宝";
                }
                else if (petType == PetType.goldCock)
                {
                    petDesc.Name = "金鸡";
                }
                return petDesc;
            }
            else
            {
                return GameService.data.petDetails.Find(detail => (int)petType == detail.ID);
            }
        }
    }

    public override string ToString()
    {
		// petDesc is checked for null so that a spot with no matching pet row prints "null"
		// instead of a description.
		return string.Format("[ARPlaceInfo: pos={0}, petType={1}, isKYTB={2} petDetail={3}]", position, petType, isKYTB, petDesc != null ? petDesc.ToString() : "null");
    }
}
[Serializable]
public class PetDesc
{
    public int ID;
    public int time;
    public int[] awardType;      // 奖励类型  1=玉米；2=钻石；3=饲料；4=金鸡药水
    public int[] awardValue;     // 奖励数量  

    private string _name;
    public string Name 
    {
        get
        {
            // Fills _name lazily from the itemDescList row whose ID matches this pet ID and keeps
            // it afterwards; a name set through the setter, as ARSpotInfo does, skips the lookup
            // entirely.
            if (this._name.IsNullOrEmpty())
            {
                this._name = GameService.data.itemDescList.Find(desc => desc.ID == ID).ItemName;
            }
            return this._name;
        }
        set
        {
            if (value != _name)
            {
                _name = value;
            }
        }
    }
	
    public override string ToString()
    {
        // Null award arrays print as empty strings; non-null arrays are turned into text through
        // ListToString.
        return string.Format("[PetDesc: ID:{0}, Name:{1}, growTime:{2}, awardTYpe:{3} awardNum:{4}]", 
			ID, Name, time,
			awardType == null ? string.Empty : awardType.ToList().ListToString(),
			awardValue == null ? string.Empty : awardValue.ToList().ListToString());
    }
}
#endregion  AR配置

#region 推送

/// <summary>
/// Keeps the timestamps of notices already read as keys in dic_Read and persists them through a
/// FastSecurityFile named "Notice". Init must run first: Add and RemoveType quietly do nothing
/// before it, while Save and Clear call the file directly.
/// </summary>
[System.Serializable]
public class PushCache
{
    public SerializableDictionary<int, NoticeInfo> dic_Read;
    FastSecurityFile<SerializableDictionary<int, NoticeInfo>> pushCacheSecurityFile;

    public PushCache()
    {
    }
    public void Init()
    {
        // Reuses an existing dictionary but always empties it, then creates the FastSecurityFile
        // with that same dictionary object.
        if (dic_Read == null)
        {
            Debuger.Log(111);
            dic_Read = new SerializableDictionary<int, NoticeInfo>();
        }

        dic_Read.Clear();
        Debuger.Log("pushInitPath=" + Application.persistentDataPath);
        pushCacheSecurityFile = new FastSecurityFile<SerializableDictionary<int, NoticeInfo>>(
            "Notice",
            dic_Read);
        LogAll();

    }

    public List<PushMessage> GetProductInfosByType(PushType type)
    {
        // Filters PushMessage.All by push type. common, 0 and stole count as one group, so asking
        // for any of them returns messages of all three, while any other type must match exactly.
        return PushMessage.All.FindAll((pInfo) =>
        {
            if (type == PushType.common || type == 0 || type == PushType.stole)
            {
                if (pInfo.pushType == PushType.common || pInfo.pushType == 0 || pInfo.pushType == PushType.stole)
                    return true;
            }
            else if (pInfo.pushType == type)
                return true;
            return false;
        });
    }
    /// <summary>
    /// Returns 0 for an empty dictionary or when every key is 0 or below; keys {5, 12, 8} give 12.
    /// </summary>
    public int GetDicMaxKey()
    {
        int maxKey = 0;
        foreach (int item in dic_Read.Keys)
        {
            if (item > maxKey) maxKey = item;
        }
        return maxKey;
    }

    /// <summary>
    /// Replaces the read set with the timestamps in the JSON "notice" array. int.Parse throws if a
    /// timestamp is not an integer, and a repeated timestamp is stored once. The save is deferred
    /// through Loom.QueueOnMainThread.
    /// </summary>
    public void ResetDic(string str)
    {
        dic_Read.Clear();
        var da = LitJson.JsonMapper.ToObject(str);
        foreach (LitJson.JsonData item in da["notice"])
        {
            NoticeInfo n = new NoticeInfo();
            n.info = string.Empty;
            int timestamp = int.Parse(item["timestamp"].ToString());
            if (!dic_Read.ContainsKey(timestamp))
            {
                dic_Read.Add(timestamp, n);
            }
        }
        Loom.QueueOnMainThread(() =>
        {
            pushCacheSecurityFile.Save();
        }, 0);

    }

    public void Add(NoticeModel msg, bool needSave = true)
    {
        // Ignored until Init has created the file. Dictionary.Add throws if msg.timestamp is
        // already stored, so each notice can be added only once.
        if (pushCacheSecurityFile != null)
        {
            NoticeInfo n = new NoticeInfo();
            n.info = string.Empty;
            dic_Read.Add(msg.timestamp, n);
            // With needSave false, the new entry is held in memory until some later save.
            if (needSave)
            {
                Loom.QueueOnMainThread(() =>
                {
                    pushCacheSecurityFile.Save();
                }, 0);
            }
        }
    }

    public void LogAll()
    {
        Debuger.LogFormat("PushCache LogAll(), count:{0}", dic_Read.Count);
        Debuger.Log("key=" + dic_Read.Keys + "Values=" + dic_Read.Values);
        foreach (KeyValuePair<int, NoticeInfo> item in dic_Read)
        {
            Debuger.Log(item.Key + ":" + item.Value.info);
        }
    }
    public void RemoveType(PushType pushType,bool needSave)
    {
        if (dic_Read != null && pushCacheSecurityFile != null)
        {
            // Removes the keys equal to the EndAwardTime of each message in the pushType group;
            // Dictionary.Remove ignores keys that are not present. Unlike Add and ResetDic, this
            // save runs at once instead of being queued.
            List<PushMessage> list = GetProductInfosByType(pushType);
            list.ForEach((x) =>
            {
                dic_Read.Remove(x.EndAwardTime);

            });
            if (needSave)
            {
                pushCacheSecurityFile.Save();
            }
        }
    }
    public void Save()
    {
        // Guest logins never persist through this method, whereas Clear saves whatever the login
        // type.
        if (GameService.state.loginType != LoginType.guest)
        {
            pushCacheSecurityFile.Save();
        }
    }

    public void Clear()
    {
        Debuger.Log("pushCache clearAll");
        dic_Read.Clear();
        pushCacheSecurityFile.Save();
    }
}

[Serializable]
public class IsRead
{
    public int read;
    public int agreen;
}


#endregion 推送

public class RankDesc
{
    public int ID;                       // 是  配置ID  
    public string title;               // 是  宠物或金币
    public int Get;                      // 是  基准值  
    public int rank;                     // 是  名次 小于等于100
    public int[] awardType;             // 是  名次1-1奖励物品类型    
    public int[] awardValue;            // 是  名次1-1奖励数值   
    public int[] awardType2;             // 是  名次前名次2-少于100名次时为空   
    public int[] awardValue2;            // 是  名次前名次2-少于100名次时为空   

    /// <summary>
    /// Reads Length on all four award arrays directly, so every one of them must be non-null.
    /// </summary>
    public void ToDebug()
    {
        Debuger.LogFormat("ID={0},title={1},Get={2},Rank={3},awardType.count={4},awardValue.count={5},awardType2.count={6},awardValue2.count={7}", ID, title, Get, rank, awardType.Length, awardValue.Length, awardType2.Length, awardValue2.Length);
    }
}

//排行榜-爱护地球
[Serializable]
public class RankDimDesc : RankDesc
{

}
//排行榜-本领农场
[Serializable]
public class RankPetDesc : RankDesc
{

}
//排行榜-摇钱动脑子
[Serializable]
public class RankCoinDesc : RankDesc
{

}
//排行榜-爱心侠
[Serializable]
public class RankEcoinDesc : RankDesc
{

}

public class MailBoxDesc
{
    public MailBoxDesc()
    {


    }
}

//通用配置表
[Serializable]
public class CommonConfig
{
    public string server;
    public string identifier;
    public string flurry;
    public int version;

    /// <summary>
    /// Returns null when obj is not a CommonConfig; otherwise returns a dictionary with one entry
    /// per field, stored under the field's own name.
    /// </summary>
    public static object ToDict(object obj)
    {
        CommonConfig model = obj as CommonConfig;
        if (model == null) return null;
        var dict = new Dictionary<string, object>()
        {
		{"server", model.server},
        {"identifier", model.identifier},
        {"flurry",model.flurry},
        {"version", model.version}
		};
        return dict;
    }
    /// <summary>
    /// Reverses ToDict and returns null unless obj is a Dictionary&lt;string, object&gt;. Each key
    /// is read with null or 0 as its fallback, and version goes through Convert.ToInt32, so a boxed
    /// long or double also converts.
    /// </summary>
    public static object FromDict(object obj)
    {
        Dictionary<string, object> dict = obj as Dictionary<string, object>;
        if (dict == null) return null;
        CommonConfig model = new CommonConfig()
        {
            server = (string)dict.ValueOrDefault("server", null),
            identifier = (string)dict.ValueOrDefault("identifier", null),
            flurry = (string)dict.ValueOrDefault("flurry", null),
            version = Convert.ToInt32(dict.ValueOrDefault("version", 0)),
        };
        return model;
    }
}
