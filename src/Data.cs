/*
 * Holds the client's design tables and its locally saved login settings. Init clears every table,
 * overlays the user file's JSON onto this object (creating an empty file when there is none),
 * loads each design JSON file into its list, then derives shop prices. The static lookup helpers
 * read the tables through GameService.data, so they depend on Init having run on that instance.
 * Save and SaveBuildTime write the user file back as UserData JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using KBEngine;
using CoreFramework;

/// <summary>
/// 数据管理器（数据表+游戏状态数据）
/// </summary>
[System.Serializable]
public class Data
{
	//缓存推送消息
	public PushCache pushCache;

	public string guestAccount;
	public string userAccount;
	public string userPassword;
	public bool rememberPwd;
	public bool autoLogin;
	public string buildTimeStr;

	/// <summary>
	/// Each table is filled only by ParseFromUrl, which leaves a list alone if it already has
	/// entries, so Clear must run before a reload can take effect.
	/// </summary>
	public List<ProductDesc> productDescList = new List<ProductDesc>();
	public List<LandTypeDesc> landTypeDescList=new List<LandTypeDesc>();
	public List<PetDesc> petDetails = new List<PetDesc>();
	public List<ItemUseDesc> itemUseDescList = new List<ItemUseDesc>();
	public List<LandSeedDesc> landSeedDescList = new List<LandSeedDesc>();
	public List<ItemDesc> itemDescList = new List<ItemDesc>();
	public List<ItemEffectDesc> itemEffectDescList = new List<ItemEffectDesc>();
	public List<GuardianDesc> guardianDescList = new List<GuardianDesc>();
	public List<SysMessageDesc> smsMessageDescList=new List<SysMessageDesc>();
	public List<ShakeTreeDesc> shaketreeDescList = new List<ShakeTreeDesc>();
	public List<ArtResInfo> artResInfoList = new List<ArtResInfo>();
	public List<TaskInfo> taskInfo = new List<TaskInfo>();
	public List<PetSelfDesc> petSelfDescList = new List<PetSelfDesc>();
	public List<RankDimDesc> rankDimDescsList =new List<RankDimDesc>();
	public List<RankPetDesc> rankPetDescsList =new List<RankPetDesc>();
	public List<RankCoinDesc> rankCoinDescsList = new List<RankCoinDesc>();
	public List<RankEcoinDesc> rankEcoinDescsList = new List<RankEcoinDesc>();
	public List<FarmInfo> farmInfoList = new List<FarmInfo>();
	public List<WishTreeInfo> wishTreeInfoList = new List<WishTreeInfo>();
	public List<WishRes> wishResInfoList = new List<WishRes>();
	public List<PeizhiRes> peizhiResList = new List<PeizhiRes>();

	public Data()
	{
	}

	private void OnEnable()
	{
		Debuger.Log("Data OnEnable()");
	}
	public void Init()
	{
		Debuger.Log("Data Init()");
		// Clearing first matters because ParseFromUrl skips any list that already holds entries.
		Clear();
		ImportFromUserFile();

		// InitFromDesignData has to follow the loads, because it reads productDescList.
		ReImportDesignData();
		InitFromDesignData();
	}

	/// <summary>
	/// 从User数据文件中读入数据
	/// </summary>
	private void ImportFromUserFile()
	{
		// Login fields are reset before the overlay, because FromJsonOverwrite sets only the
		// fields present in the JSON. A missing field or a newly created empty file therefore
		// leaves empty strings and false.
		guestAccount = string.Empty;
		userAccount = string.Empty;
		userPassword = string.Empty;
		rememberPwd = false;
		autoLogin = false;


		Debuger.Log("UserFile:" + CONST.USER_FILE_PATH);
		Debuger.Log("Exist UserFile:" + File.Exists(CONST.USER_FILE_PATH));

		if (!File.Exists(CONST.USER_FILE_PATH))
		{
			// Dispose closes the FileStream that File.Create returns, so the new empty file is not
			// held open when Save later writes to it.
			File.Create(CONST.USER_FILE_PATH).Dispose();
		}
		else
		{
			string text = File.ReadAllText(CONST.USER_FILE_PATH);
			JsonUtility.FromJsonOverwrite(text, this);
		}
	}

	void ReImportDesignData()
	{
		Debuger.Log("ReImportDesignData");

		ParseFromUrl("ItemUse.json", itemUseDescList);
		ParseFromUrl("LandInfo.json", landTypeDescList);
		ParseFromUrl("LandSeed.json", landSeedDescList);
		ParseFromUrl("ItemInfo.json", itemDescList);
		ParseFromUrl("ItemEffect.json", itemEffectDescList);

		ParseFromUrl("shop.json", productDescList);
		ParseFromUrl("GJInfo.json", guardianDescList);
		ParseFromUrl("sysmessage.json", smsMessageDescList);
		ParseFromUrl("YaoShu.json", shaketreeDescList);
		ParseFromUrl("ArtRes.json", artResInfoList);
		ParseFromUrl("GenPet.json", petDetails);
		ParseFromUrl("TaskInfo.json", taskInfo);
		ParseFromUrl("PetSelf.json", petSelfDescList);
		ParseFromUrl("EglodRank.json", rankEcoinDescsList);
		ParseFromUrl("DiamondRank.json", rankDimDescsList);
		ParseFromUrl("PetRank.json", rankPetDescsList);
		ParseFromUrl("MoneyRank.json", rankCoinDescsList);
		ParseFromUrl("FarmInfo.json", farmInfoList);
		ParseFromUrl("WishTreeInfo.json", wishTreeInfoList);
		ParseFromUrl("WishRes.json", wishResInfoList);
		ParseFromUrl("PeizhiBiaos.json", peizhiResList);
	}

	/// <summary>
	/// Loads one design table into list unless list already has entries. Names containing ArtRes,
	/// WishRes or PeizhiBiaos are read from GameData/ArtRes.py.&lt;name&gt;, and every other name
	/// from GameData/d_game.py.&lt;name&gt;, both under LuaFramework.Util.DataPath. For example,
	/// "TaskInfo.json" becomes &lt;DataPath&gt;GameData/d_game.py.TaskInfo.json. Parsed records are
	/// appended in the order the parser delivers them.
	/// </summary>
	void ParseFromUrl<T>(string filename, List<T> list)
	{
		if (list != null && list.Count > 0)
		{
			Debuger.LogFormat("ParseFromUrl(list not empty). filename:{0}  datalist count:{1}", filename, list.Count);
			return;
		}

		string jsonFilePath = string.Empty;

		if (filename.Contains("ArtRes") || filename.Contains("WishRes") || filename.Contains("PeizhiBiaos"))
		{
			jsonFilePath = string.Format("{0}GameData/ArtRes.py.{1}",
			LuaFramework.Util.DataPath, filename);
		}
		else
		{
			jsonFilePath = string.Format("{0}GameData/d_game.py.{1}",
			LuaFramework.Util.DataPath, filename);
		}

		string text;

		if (Application.platform == RuntimePlatform.Android)
		{
			jsonFilePath = "file:///" + jsonFilePath;
			
			WWW www = new WWW(jsonFilePath);
			while (!www.isDone) { }
			text = www.text;
			www.Dispose();

			Debuger.LogFormat("finish load, jsonFilePath:{0} \ntext:{1}", jsonFilePath, text);
		}
		else
		{
			Debuger.LogFormat("ParseFromUrl:{0}    fileExist:{1}  fileSize:{2}",
						 jsonFilePath, File.Exists(jsonFilePath), new FileInfo(jsonFilePath).Length);
			text = File.ReadAllText(jsonFilePath);
		}

		JsonUtils.ParseJsonObjectToInfoArray<T>(text, (info) =>
		{
		list.Add(info);
		}
		);
	}

	void InitFromDesignData()
	{
		InitProductDesc();
	}

	/// <summary>
	/// Runs once per Init after shop.json is loaded. It converts each product's raw Value into
	/// priceValue according to its priceType.
	/// </summary>
	void InitProductDesc() {
		for (int i = 0; i < productDescList.Count; i++) {
			productDescList[i].priceValue = GameTool.ChangeMonkeyValue(productDescList[i].priceType, (ulong)productDescList[i].Value);
		}
	}

	/// <summary>
	/// First finds the first ItemUseDesc that matches value. For the two integer kinds, value must
	/// be a boxed int, since (int) on an object unboxes, and it is looked for in Value. For the
	/// stage kind, value.ToString() is looked for in StrValue. Any other useType matches nothing
	/// and yields null. The method then returns the first ItemDesc whose CanUseID lists that
	/// entry's ID, or null when there is none.
	/// </summary>
	public static ItemDesc GetItemDescByLimit(string useType, object value)
	{
		ItemUseDesc useDesc = GameService.data.itemUseDescList.Find((ItemUseDesc desc) =>
		{
			if (useType == "可以使用的土地编号" || useType == "使用数量")
			{
				return System.Array.Exists(desc.Value, (int val) =>
				{
					return val == (int)value;
				});
			}
			else if (useType == "化肥可以使用的阶段")
			{
				return System.Array.Exists(desc.StrValue, (string val) =>
				{
					return val == value.ToString();
				});
			}

			return false;
		});
		if (useDesc == null)
		{
			return null;
		}

		ItemDesc ItemDesc = GameService.data.itemDescList.Find((ItemDesc desc) =>
		 {
			 if (desc.CanUseID.Length == 0)
			 {
				 return false;
			 }
			 return System.Array.Exists(desc.CanUseID, (int val) =>
			 {
				 return val == useDesc.ID;
			 });
		 });

		return ItemDesc;
	}

	/// <summary>
	/// Like GetItemDescByLimit, but it collects every matching use entry for the integer kinds
	/// only; any other useType gives an empty list. For each entry it appends every ItemDesc whose
	/// CanUseID contains that entry's ID, so an item linked to two matching entries appears twice.
	/// </summary>
	public static List<ItemDesc> GetListItemDescByLimit(string useType, object value)
	{
		List<ItemUseDesc> useDesc = GameService.data.itemUseDescList.FindAll((ItemUseDesc desc) =>
		{
			if (useType == "可以使用的土地编号" || useType == "使用数量")
			{
				//根据value找itemuseDesc
				return System.Array.Exists(desc.Value, (int val) =>
				{
					Debuger.LogFormat("土地 数量 descID:{0} useType:{1} value:{2} iter:{3}", desc.ID, useType, value,val);
					return val == (int)value;
				});
			}

			return false;
		});
		if (useDesc == null)
		{
			return null;
		}
		List<ItemDesc> res = new List<ItemDesc>();
        useDesc.ForEach(item=> {
            //根据itemuseDesc找itemDesc
            res.AddRange(GameService.data.itemDescList.FindAll((ItemDesc desc) =>
            {
                if (desc.CanUseID.Length == 0)
                {
                    return false;
                }
                return System.Array.Exists(desc.CanUseID, (int val) =>
                {
                    return val == item.ID;
                });
            }));
            });

		return res;
	}
	/// <summary>
	/// Walks the item's CanUseID, looks up each use entry by ID and keeps the last one whose
	/// UseType equals useType, then returns that entry's Value array.
	/// </summary>
	public static int[] GetLimitArrayByItemDesc(ItemDesc itemDesc,string useType)
    {
		ItemUseDesc res = null;
		System.Array.ForEach(itemDesc.CanUseID, (val) => {
			ItemUseDesc tmp = GameService.data.itemUseDescList.Find((itemuse) => { return itemuse.ID == val; });
			if (tmp.UseType == useType)
				res = tmp;
		});
		return res.Value;
    }

	/// <summary>
	/// 保存本地数据到User数据文件
	/// </summary>
	public void Save()
	{
		/// json格式保存
		var data = new UserData(
			guestAccount,
			userAccount, userPassword, rememberPwd, autoLogin
			);
		// The file is rewritten whole from a UserData built from the login fields plus
		// buildTimeStr.
		data.buildTimeStr = buildTimeStr;
		string json = UnityEngine.JsonUtility.ToJson(data);
		File.WriteAllText(CONST.USER_FILE_PATH, json);
	}
	/// <summary>
	/// 存储服务器上次构建的时间
	/// </summary>
	public static void SaveBuildTime(string buildTimeStr)
	{
		// Starts from a UserData holding only the build time and overlays the existing file when
		// there is one, so saved login settings survive. buildTimeStr is then set again because
		// the overlay may have put the old value back.
		var data = new UserData(buildTimeStr);
		if (File.Exists(CONST.USER_FILE_PATH))
			JsonUtility.FromJsonOverwrite(File.ReadAllText(CONST.USER_FILE_PATH), data);
		data.buildTimeStr = buildTimeStr;
		string json = JsonUtility.ToJson(data);
		File.WriteAllText(CONST.USER_FILE_PATH, json);
	}

	public void Clear()
	{
		productDescList.Clear();
		landTypeDescList.Clear();
		petDetails.Clear();
		itemUseDescList.Clear();
		landSeedDescList.Clear();
		itemDescList.Clear();
		itemEffectDescList.Clear();
		guardianDescList.Clear();
		smsMessageDescList.Clear();
		shaketreeDescList.Clear();
		artResInfoList.Clear();
		taskInfo.Clear();
		petSelfDescList.Clear();
		rankEcoinDescsList.Clear();
		rankCoinDescsList.Clear();
		rankPetDescsList.Clear();
		rankDimDescsList.Clear();
		farmInfoList.Clear();
		wishTreeInfoList.Clear();
		wishResInfoList.Clear();
		peizhiResList.Clear();
	}
}
