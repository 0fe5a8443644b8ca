/*
 * Builds static lookup tables that describe a networked entity protocol. It records data types by
 * name and by numeric id, and script modules with their properties and their client, base and cell
 * methods. init fills the tables in a fixed order: base type instances by name first, then
 * id-numbered aliases and composite types that reuse or add instances, and last the modules, whose
 * property defaults and method argument lists are resolved through the id table. The tables are
 * public static dictionaries shared by every caller, so reset empties all six before rebuilding
 * them. Client methods are indexed per module by alias id, while base and cell methods are indexed
 * by their utype.
 */
namespace KBEngine
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/*
		Entity definitions: data types, script modules, their properties and methods
	*/
	public class EntityDef
	{
		/// <summary>
		/// Maps a type name to its numeric id. Only registerType fills it. Several names can share
		/// one id; for example PYTHON, PY_DICT, PY_TUPLE and PY_LIST all map to 10.
		/// </summary>
		public static Dictionary<string, UInt16> datatype2id = new Dictionary<string, UInt16>();
		/// <summary>
		/// Maps a type name to its instance. initDataTypes adds the base names and initDefTypes
		/// adds aliases and composites. One instance can sit under several names, such as the UINT8
		/// object that is also stored as BOOL.
		/// </summary>
		public static Dictionary<string, DATATYPE_BASE> datatypes = new Dictionary<string, DATATYPE_BASE>();
		/// <summary>
		/// Maps a type id to its instance; newMethod and the Account property defaults index this
		/// table. A later registration with the same id replaces the earlier entry.
		/// </summary>
		public static Dictionary<UInt16, DATATYPE_BASE> id2datatypes = new Dictionary<UInt16, DATATYPE_BASE>();
		public static Dictionary<string, Int32> entityclass = new Dictionary<string, Int32>();
		/// <summary>
		/// Maps a module name to its ScriptModule. Together with idmoduledefs it is filled only
		/// through addModule.
		/// </summary>
		public static Dictionary<string, ScriptModule> moduledefs = new Dictionary<string, ScriptModule>();
		public static Dictionary<UInt16, ScriptModule> idmoduledefs = new Dictionary<UInt16, ScriptModule>();

		/// <summary>
		/// The three steps must run in this order. initDefTypes resolves aliases against names that
		/// initDataTypes has created, and initScriptModules indexes id2datatypes, which exists only
		/// after initDefTypes. Run in any other order, the Dictionary indexer throws
		/// KeyNotFoundException.
		/// </summary>
		public static bool init()
		{
			initDataTypes();
			initDefTypes();
			initScriptModules();
			return true;
		}

		/// <summary>
		/// Empties every table before init, so the rebuilt tables hold only what init registers.
		/// </summary>
		public static bool reset()
		{
			clear();
			return init();
		}

		/// <summary>
		/// After this call and until init runs again, lookups such as id2datatypes[id] or
		/// moduledefs[name] through the indexer throw KeyNotFoundException.
		/// </summary>
		public static void clear()
		{
			datatype2id.Clear();
			datatypes.Clear();
			id2datatypes.Clear();
			entityclass.Clear();
			moduledefs.Clear();
			idmoduledefs.Clear();
		}

		/// <summary>
		/// Creates one instance for each base type name, with no ids yet. registerAliasType can
		/// resolve only names present in datatypes at the time of the call. PY_DICT, PY_TUPLE,
		/// PY_LIST and ENTITY_COMPONENT are not created here or before their alias calls, so those
		/// aliases get null.
		/// </summary>
		public static void initDataTypes()
		{
			datatypes["UINT8"] = new DATATYPE_UINT8();
			datatypes["UINT16"] = new DATATYPE_UINT16();
			datatypes["UINT32"] = new DATATYPE_UINT32();
			datatypes["UINT64"] = new DATATYPE_UINT64();

			datatypes["INT8"] = new DATATYPE_INT8();
			datatypes["INT16"] = new DATATYPE_INT16();
			datatypes["INT32"] = new DATATYPE_INT32();
			datatypes["INT64"] = new DATATYPE_INT64();

			datatypes["FLOAT"] = new DATATYPE_FLOAT();
			datatypes["DOUBLE"] = new DATATYPE_DOUBLE();

			datatypes["STRING"] = new DATATYPE_STRING();
			datatypes["VECTOR2"] = new DATATYPE_VECTOR2();
			datatypes["VECTOR3"] = new DATATYPE_VECTOR3();
			datatypes["VECTOR4"] = new DATATYPE_VECTOR4();
			datatypes["PYTHON"] = new DATATYPE_PYTHON();
			datatypes["UNICODE"] = new DATATYPE_UNICODE();
			datatypes["ENTITYCALL"] = new DATATYPE_ENTITYCALL();
			datatypes["BLOB"] = new DATATYPE_BLOB();
		}

		/*
			module helpers
		*/
		static ScriptModule addModule(string name, UInt16 id)
		{
			// Both maps receive the same ScriptModule instance. A repeated name or id replaces the
			// earlier module in that map only.
			ScriptModule module = new ScriptModule(name);
			moduledefs[name] = module;
			idmoduledefs[id] = module;
			return module;
		}

		/// <summary>
		/// Registers one property under its name and under its alias id. For example, position is
		/// stored with property utype 40000, flags 4 and alias 1, so module.idpropertys[1] and
		/// module.propertys["position"] hold the same object.
		/// </summary>
		static Property addProperty(ScriptModule module, string name, UInt16 utype, UInt32 flags, Int16 aliasID)
		{
			Property property = new Property();
			property.name = name;
			property.properUtype = utype;
			property.properFlags = flags;
			property.aliasID = aliasID;
			module.propertys[name] = property;
			// This flag is set on every call. Every module here gets the standard properties, so
			// every module ends with it true.
			module.usePropertyDescrAlias = true;
			// The Int16 alias is cast to UInt16. Every alias shown is positive, so the value is
			// unchanged (4 stays 4). A negative alias would wrap under the default unchecked cast,
			// for example -1 to 65535.
			module.idpropertys[(UInt16)property.aliasID] = property;
			return property;
		}

		/// <summary>
		/// Sets defaultVal after registration. Both maps hold the same Property object, so the
		/// default shows through either lookup. Properties added with the five-argument overload
		/// keep whatever default Property itself starts with.
		/// </summary>
		static void addProperty(ScriptModule module, string name, UInt16 utype, UInt32 flags, Int16 aliasID, object defaultVal)
		{
			Property property = addProperty(module, name, utype, flags, aliasID);
			property.defaultVal = defaultVal;
		}

		/// <summary>
		/// Every module gets position, direction and spaceID with aliases 1 to 3 and property
		/// utypes 40000 to 40002. This is why each module's own properties start at alias 4. Each
		/// call boxes a fresh Vector3, so modules do not share one default object.
		/// </summary>
		static void addStandardProperties(ScriptModule module)
		{
			addProperty(module, "position", 40000, 4, 1, new Vector3());
			addProperty(module, "direction", 40001, 4, 2, new Vector3());
			addProperty(module, "spaceID", 40002, 16, 3, (UInt32)0);
		}

		/// <summary>
		/// Resolves each argument type id in order through id2datatypes. Duplicates and order are
		/// kept, and an empty argTypes gives an empty list. An id that is not registered throws
		/// KeyNotFoundException, so initDefTypes must have run first. For example, argTypes {8, 6}
		/// becomes the INT32 instance (stored as ENTITY_ID) followed by the INT8 instance.
		/// </summary>
		static Method newMethod(string name, UInt16 utype, Int16 aliasID, UInt16[] argTypes)
		{
			List<DATATYPE_BASE> args = new List<DATATYPE_BASE>();
			foreach (UInt16 argType in argTypes)
				args.Add(id2datatypes[argType]);

			Method method = new Method();
			method.name = name;
			method.methodUtype = utype;
			method.aliasID = aliasID;
			method.args = args;
			return method;
		}

		/// <summary>
		/// Example: addClientMethod(account, "OnAddCardGroup", 44, 1, 12) gives utype 44 and alias
		/// 1. Its single argument is id 12, ERR_MSG, which is the shared UNICODE instance. The
		/// method is stored in methods under its name and in idmethods under key 1.
		/// </summary>
		static void addClientMethod(ScriptModule module, string name, UInt16 utype, Int16 aliasID, params UInt16[] argTypes)
		{
			Method method = newMethod(name, utype, aliasID, argTypes);
			module.methods[name] = method;
			module.useMethodDescrAlias = true;
			module.idmethods[(UInt16)method.aliasID] = method;
		}

		/// <summary>
		/// Base methods carry alias -1 and are indexed in idbase_methods by utype, not by alias.
		/// They also go into the shared methods map by name, so a client and a base method with the
		/// same name in one module would keep only the later one there.
		/// </summary>
		static void addBaseMethod(ScriptModule module, string name, UInt16 utype, params UInt16[] argTypes)
		{
			Method method = newMethod(name, utype, -1, argTypes);
			module.methods[name] = method;
			module.base_methods[name] = method;
			module.idbase_methods[method.methodUtype] = method;
		}

		/// <summary>
		/// Works like addBaseMethod but fills cell_methods and idcell_methods. The cell map is also
		/// keyed by utype, for example Avatar's reqAtt under 190.
		/// </summary>
		static void addCellMethod(ScriptModule module, string name, UInt16 utype, params UInt16[] argTypes)
		{
			Method method = newMethod(name, utype, -1, argTypes);
			module.methods[name] = method;
			module.cell_methods[name] = method;
			module.idcell_methods[method.methodUtype] = method;
		}

		/// <summary>
		/// Registers modules with ids 1 to 8 and 11. Every argument id and each parseDefaultValStr
		/// call goes through id2datatypes, so this method depends on initDefTypes having filled
		/// that table.
		/// </summary>
		public static void initScriptModules()
		{
			// Account
			ScriptModule account = addModule("Account", 1);
			addStandardProperties(account);
			// The default is built by the registered type with id 61 (AVATAR_INFOS_LIST) instead
			// of a literal, and Card_Data below uses id 55 (CARD_INFOS_LIST). Each throws if that
			// id is absent.
			addProperty(account, "Avatar_List", 4, 32, 4, id2datatypes[61].parseDefaultValStr(""));
			addProperty(account, "Card_Data", 3, 32, 5, id2datatypes[55].parseDefaultValStr(""));
			// These Account properties are added without a default value.
			addProperty(account, "Farm", 28, 96, 6);
			addProperty(account, "Friends", 11, 96, 7);
			addProperty(account, "Land", 8, 96, 8);
			addProperty(account, "Pet", 25, 96, 9);
			addProperty(account, "Task", 30, 96, 10);
			addProperty(account, "bags", 5, 96, 11);

			// Account client methods take aliases 1 to 35 in call order. Their utypes lie between
			// 31 and 65.
			addClientMethod(account, "OnAddCardGroup", 44, 1, 12);
			addClientMethod(account, "OnBattleResult", 38, 2, 6);
			addClientMethod(account, "OnDelCarErr", 42, 3, 2);
			addClientMethod(account, "OnGetKz", 43, 4, 22);
			addClientMethod(account, "OnMarcherSum", 40, 5, 9);
			// Takes two arguments, both id 8 (ENTITY_ID, the INT32 instance), so args holds that
			// same object twice.
			addClientMethod(account, "battleResultClientDisplay", 31, 6, 8, 8);
			addClientMethod(account, "gotoMain", 32, 7);
			addClientMethod(account, "onATM", 51, 8, 5);
			addClientMethod(account, "onATMRecharge", 65, 9, 12);
			addClientMethod(account, "onAccountCardData", 52, 10, 55);
			addClientMethod(account, "onAddCardGroup", 36, 11, 12);
			addClientMethod(account, "onBindAccount", 58, 12, 12);
			addClientMethod(account, "onChangeAvatar", 35, 13, 12);
			// The arguments resolve to ERR_MSG (12), ACCOUNT_DATA (28) and BOOL (2), in that
			// order.
			addClientMethod(account, "onChangeData", 56, 14, 12, 28, 2);
			addClientMethod(account, "onChangeName", 57, 15, 12, 12);
			addClientMethod(account, "onData", 55, 16, 28, 5);
			addClientMethod(account, "onDiamond", 47, 17, 5);
			addClientMethod(account, "onEglod", 49, 18, 5);
			addClientMethod(account, "onGetPlayerSum", 41, 19, 9);
			addClientMethod(account, "onInf", 45, 20, 12);
			addClientMethod(account, "onInitBattleField", 37, 21);
			addClientMethod(account, "onJiDang", 50, 22, 5);
			addClientMethod(account, "onJiDangRecharge", 64, 23, 12);
			addClientMethod(account, "onKglod", 48, 24, 5);
			addClientMethod(account, "onMarchMsg", 39, 25, 12);
			addClientMethod(account, "onMoney", 46, 26, 5);
			addClientMethod(account, "onOpeningPackResult", 54, 27, 57, 58);
			addClientMethod(account, "onRankAward", 63, 28, 70, 2);
			addClientMethod(account, "onRemoveAvatar", 34, 29, 12);
			addClientMethod(account, "onReqAvatarList", 33, 30, 61);
			addClientMethod(account, "onTotalRank", 59, 31, 12, 67, 2);
			addClientMethod(account, "onTotalself", 61, 32, 12, 4, 4, 12, 4);
			addClientMethod(account, "onWeekRank", 60, 33, 12, 68, 2);
			addClientMethod(account, "onWeekself", 62, 34, 12, 69);
			addClientMethod(account, "onbuycard", 53, 35, 2);

			// Account base methods use utypes 1 to 30 and are found by those values in
			// idbase_methods.
			addBaseMethod(account, "reqATMRecharge", 30, 12, 4);
			addBaseMethod(account, "reqAccountCardData", 13);
			addBaseMethod(account, "reqAvatarList", 4);
			addBaseMethod(account, "reqBindAccount", 23, 12, 12);
			addBaseMethod(account, "reqBuyWithGold", 17, 9);
			addBaseMethod(account, "reqBuyWithRMB", 19, 9);
			// Example: utype 2 with arguments INT8 (6), AVATAR_CARDLIST (26), ERR_MSG (12) and
			// INT8 (6).
			addBaseMethod(account, "reqChangeAvatar", 2, 6, 26, 12, 6);
			addBaseMethod(account, "reqChangeData", 22, 2, 4, 2);
			addBaseMethod(account, "reqChangeName", 21, 12);
			addBaseMethod(account, "reqData", 20, 5);
			// With no argument ids after the utype, args is an empty list.
			addBaseMethod(account, "reqGetClient", 1);
			addBaseMethod(account, "reqHasEnteredBattlefiled", 18);
			addBaseMethod(account, "reqInf", 16);
			addBaseMethod(account, "reqJiDangRecharge", 29, 5, 4, 4, 13);
			addBaseMethod(account, "reqMoney", 14);
			addBaseMethod(account, "reqOpeningPack", 15);
			addBaseMethod(account, "reqPlayerSum", 10);
			addBaseMethod(account, "reqRemoveAvatar", 3, 2);
			addBaseMethod(account, "reqSendRankAward", 28);
			addBaseMethod(account, "reqStartMarch", 9, 7);
			addBaseMethod(account, "reqStopMarch", 8);
			addBaseMethod(account, "reqTotalRank", 24, 12);
			addBaseMethod(account, "reqTotalself", 26, 12);
			addBaseMethod(account, "reqWeekRank", 25, 12);
			addBaseMethod(account, "reqWeekself", 27, 12);

			// bags
			ScriptModule bags = addModule("bags", 2);
			addStandardProperties(bags);

			addClientMethod(bags, "onAddItem", 74, 1, 39);
			// The arguments resolve to DBID (5), AnonymousArray_72 and BOOL (2).
			addClientMethod(bags, "onBags", 72, 2, 5, 72, 2);
			addClientMethod(bags, "onBuyItem", 73, 3, 12, 39);
			addClientMethod(bags, "onDelItem", 75, 4, 39);
			addClientMethod(bags, "onGivingItem", 79, 5, 12, 8);
			addClientMethod(bags, "onItemInfo", 80, 6, 39);
			addClientMethod(bags, "onReadTtem", 81, 7, 4);
			addClientMethod(bags, "onRecharge", 77, 8, 12, 8, 8);
			addClientMethod(bags, "onRechargeOrder", 76, 9, 12);
			addClientMethod(bags, "onUseItem", 78, 10, 12, 9);

			addBaseMethod(bags, "reqBags", 66);
			addBaseMethod(bags, "reqBuyItem", 67, 8, 8);
			addBaseMethod(bags, "reqGivingItem", 70, 5, 9, 8);
			addBaseMethod(bags, "reqReadTtem", 71, 12);
			addBaseMethod(bags, "reqRechargeOrder", 68, 8, 8);
			addBaseMethod(bags, "reqUseItem", 69, 9, 8);

			// Land
			ScriptModule land = addModule("Land", 3);
			addStandardProperties(land);

			addClientMethod(land, "onAllLandInfo", 91, 1, 5, 31, 2);
			addClientMethod(land, "onBuyLand", 94, 2, 12);
			addClientMethod(land, "onFriendBuyLand", 95, 3, 5);
			addClientMethod(land, "onGJInfo", 93, 4, 5, 32, 2);
			addClientMethod(land, "onGiveLand", 96, 5, 12);
			addClientMethod(land, "onLandInfo", 92, 6, 12, 30);
			addClientMethod(land, "onPlant", 97, 7, 12);
			addClientMethod(land, "onServerTime", 90, 8, 5);
			addClientMethod(land, "onfertilization", 98, 9, 12);

			addBaseMethod(land, "reqAllLandInfo", 82, 5);
			addBaseMethod(land, "reqBuyLand", 86, 5, 4);
			addBaseMethod(land, "reqChangeLandInfo", 84, 4, 12);
			addBaseMethod(land, "reqGJInfo", 85);
			addBaseMethod(land, "reqGiveLand", 87, 4, 4);
			addBaseMethod(land, "reqLandInfo", 83, 4);
			addBaseMethod(land, "reqPlant", 88, 4, 4);
			addBaseMethod(land, "reqfertilization", 89, 4, 4, 4);

			// Friends
			ScriptModule friends = addModule("Friends", 4);
			addStandardProperties(friends);

			addClientMethod(friends, "onAcceptYaoShu", 130, 1, 12);
			addClientMethod(friends, "onAddFriend", 120, 2, 12, 33);
			addClientMethod(friends, "onAddFriendMessage", 125, 3, 34);
			addClientMethod(friends, "onAllSysMessage", 132, 4, 12, 87);
			addClientMethod(friends, "onApplyYaoShu", 129, 5, 12);
			addClientMethod(friends, "onCheckCanSteal", 136, 6, 89, 5);
			addClientMethod(friends, "onCheckMessageCanSteal", 137, 7, 2, 5);
			addClientMethod(friends, "onDelFriend", 121, 8, 12, 5);
			addClientMethod(friends, "onDelFriendApply", 123, 9, 5);
			addClientMethod(friends, "onDelFriendMessage", 126, 10, 5);
			addClientMethod(friends, "onFriendApplyList", 122, 11, 83, 5);
			addClientMethod(friends, "onFriendList", 119, 12, 82, 2);
			addClientMethod(friends, "onFriendMessageList", 124, 13, 84, 2);
			addClientMethod(friends, "onMessageAward", 139, 14, 12, 5);
			addClientMethod(friends, "onNoReadFriendNum", 127, 15, 4);
			addClientMethod(friends, "onOpenFriendList", 138, 16, 12);
			addClientMethod(friends, "onReadMessage", 134, 17, 4, 4, 4);
			addClientMethod(friends, "onSteal", 135, 18, 12, 88);
			addClientMethod(friends, "onSysMessage", 133, 19, 40);
			addClientMethod(friends, "onYaoShu", 131, 20, 12);
			addClientMethod(friends, "onYaoShuStatus", 128, 21, 85, 86, 5);

			addBaseMethod(friends, "reqAcceptSteal", 114, 5, 5, 2);
			addBaseMethod(friends, "reqAcceptYaoShu", 108, 5, 5, 2);
			addBaseMethod(friends, "reqAddFriend", 102, 5, 2);
			addBaseMethod(friends, "reqAllSysMessage", 110, 12);
			addBaseMethod(friends, "reqApplySteal", 113, 5, 5, 12);
			addBaseMethod(friends, "reqApplyYaoShu", 107, 5);
			addBaseMethod(friends, "reqCancelAddFriend", 103, 5);
			// The first argument is composite type id 81, which must be registered by
			// initDefTypes.
			addBaseMethod(friends, "reqCheckCanSteal", 115, 81, 5);
			addBaseMethod(friends, "reqCheckMessageCanSteal", 116, 5, 5, 5);
			addBaseMethod(friends, "reqDelFriend", 105, 5);
			addBaseMethod(friends, "reqFriendApplyList", 100);
			addBaseMethod(friends, "reqFriendList", 99);
			addBaseMethod(friends, "reqFriendMessageList", 101);
			addBaseMethod(friends, "reqMessageAward", 112, 5);
			addBaseMethod(friends, "reqOpenFriendList", 118, 12);
			addBaseMethod(friends, "reqReadMessage", 111, 12);
			addBaseMethod(friends, "reqRespondAddFriend", 104, 5, 2);
			addBaseMethod(friends, "reqSteal", 117, 5, 12, 5);
			addBaseMethod(friends, "reqYaoShu", 109, 5, 5);
			addBaseMethod(friends, "reqYaoShuStatus", 106);

			// Pet
			ScriptModule pet = addModule("Pet", 5);
			addStandardProperties(pet);

			addClientMethod(pet, "onAddPet", 150, 1, 47);
			addClientMethod(pet, "onAllPetInfo", 148, 2, 5, 93);
			addClientMethod(pet, "onAward", 153, 3, 4, 4);
			addClientMethod(pet, "onCatchPet", 152, 4, 12, 4, 4, 4);
			addClientMethod(pet, "onDelPet", 151, 5, 5);
			addClientMethod(pet, "onPetCompound", 154, 6, 12, 4);
			addClientMethod(pet, "onPetHarvest", 149, 7, 47);
			addClientMethod(pet, "onPetMapInfo", 146, 8, 92);
			addClientMethod(pet, "onPetSelfInfo", 147, 9, 45);

			addBaseMethod(pet, "reqAllPetInfo", 142, 5);
			addBaseMethod(pet, "reqCatchPet", 144, 12, 4, 4);
			addBaseMethod(pet, "reqPetCompound", 145);
			addBaseMethod(pet, "reqPetHarvest", 143, 5);
			addBaseMethod(pet, "reqPetMapInfo", 140, 12);
			addBaseMethod(pet, "reqPetSelfInfo", 141);

			// Farm
			ScriptModule farm = addModule("Farm", 6);
			addStandardProperties(farm);

			addClientMethod(farm, "onAllFarmInfo", 161, 1, 5, 96, 2);
			addClientMethod(farm, "onBuyFarm", 163, 2, 12);
			addClientMethod(farm, "onEatfodder", 165, 3, 12);
			addClientMethod(farm, "onFarmInfo", 162, 4, 12, 53);
			addClientMethod(farm, "onFeeding", 164, 5, 12);
			addClientMethod(farm, "onGetAward", 167, 6, 12);
			addClientMethod(farm, "onStroke", 166, 7, 12);

			addBaseMethod(farm, "reqAllFarmInfo", 155, 5);
			addBaseMethod(farm, "reqBuyFarm", 156, 4);
			addBaseMethod(farm, "reqEatfodder", 158, 4, 4, 4);
			addBaseMethod(farm, "reqFeeding", 157, 4, 4);
			addBaseMethod(farm, "reqGetAward", 160, 4);
			addBaseMethod(farm, "reqStroke", 159, 4, 5);

			// Task
			ScriptModule task = addModule("Task", 7);
			addStandardProperties(task);

			addClientMethod(task, "onFinishTask", 173, 1, 48);
			addClientMethod(task, "onTaskAward", 174, 2, 12, 4, 4, 100);
			addClientMethod(task, "onTaskInfo", 172, 3, 48);
			addClientMethod(task, "onTaskList", 171, 4, 99);

			addBaseMethod(task, "reqFinishTask", 169, 4);
			addBaseMethod(task, "reqTaskAward", 170, 4, 4);
			addBaseMethod(task, "reqTaskList", 168);

			// Avatar
			ScriptModule avatar = addModule("Avatar", 8);
			addStandardProperties(avatar);
			// Each default is boxed with an explicit numeric type, for example (Byte)0 or
			// (UInt16)0, so defaultVal keeps that runtime type.
			addProperty(avatar, "CrystalAvaliable", 43, 4, 4, (Byte)0);
			addProperty(avatar, "CrystalSum", 42, 4, 5, (Byte)0);
			addProperty(avatar, "HP", 48, 4, 6, (Int16)0);
			addProperty(avatar, "KZsum", 40, 4, 7, (Byte)0);
			addProperty(avatar, "afterTime", 36, 16, 8, (UInt64)0);
			addProperty(avatar, "armor", 50, 4, 9, (UInt16)0);
			addProperty(avatar, "att", 49, 4, 10, (UInt16)0);
			addProperty(avatar, "attSum", 51, 4, 11, (UInt16)0);
			addProperty(avatar, "cardID", 47, 4, 12, (UInt32)0);
			addProperty(avatar, "cost", 52, 4, 13, (UInt16)0);
			addProperty(avatar, "frozen", 63, 4, 14, (Byte)0);
			addProperty(avatar, "immune", 64, 4, 15, (Byte)0);
			addProperty(avatar, "isAbled", 61, 4, 16, (Byte)0);
			addProperty(avatar, "isDivineShield", 60, 4, 17, (Byte)0);
			addProperty(avatar, "isRush", 58, 4, 18, (Byte)0);
			addProperty(avatar, "isStealth", 62, 4, 19, (Byte)0);
			addProperty(avatar, "isTaunt", 57, 4, 20, (Byte)0);
			addProperty(avatar, "isWindfury", 59, 4, 21, (Byte)0);
			addProperty(avatar, "maxHP", 56, 4, 22, (Byte)0);
			addProperty(avatar, "nameA", 37, 4, 23, "");
			addProperty(avatar, "playerID", 54, 4, 24, (Byte)0);
			addProperty(avatar, "pos", 55, 4, 25, "");
			addProperty(avatar, "roleType", 33, 4, 26, (Byte)0);
			addProperty(avatar, "silent", 67, 4, 27, (Byte)0);
			addProperty(avatar, "situation", 34, 16, 28, (Byte)0);
			addProperty(avatar, "spellPower", 35, 4, 29, (SByte)0);
			addProperty(avatar, "type", 53, 4, 30, (UInt16)0);
			addProperty(avatar, "uesCardSumInRound", 44, 4, 31, (Byte)0);
			addProperty(avatar, "useSum", 66, 4, 32, (Int16)0);

			// Avatar client aliases restart at 1. Aliases are counted per module, so they can
			// repeat across modules.
			addClientMethod(avatar, "battleMsg", 188, 1, 12);
			addClientMethod(avatar, "battleResultClientDisplay", 184, 2, 8);
			addClientMethod(avatar, "beginCardChoose", 186, 3, 25, 6);
			addClientMethod(avatar, "endChooseCard", 187, 4);
			addClientMethod(avatar, "onAtt", 194, 5, 8);
			addClientMethod(avatar, "onChoose", 195, 6, 60);
			addClientMethod(avatar, "onEvent", 193, 7, 8, 8, 12);
			addClientMethod(avatar, "onSendDialog", 185, 8, 12, 12);
			addClientMethod(avatar, "onUse", 192, 9, 8);

			// Avatar has cell methods instead of base methods, with utypes 175 to 182 and 189 to
			// 191.
			addCellMethod(avatar, "onBeginChooseCard", 181, 25);
			addCellMethod(avatar, "reqAtt", 190, 8);
			addCellMethod(avatar, "reqChoose", 191, 8);
			addCellMethod(avatar, "reqEndRound", 179);
			addCellMethod(avatar, "reqGiveUp", 180);
			addCellMethod(avatar, "reqSendDialog", 182, 12, 12);
			addCellMethod(avatar, "reqUse", 189, 8, 6);
			addCellMethod(avatar, "testAddTime", 177);
			addCellMethod(avatar, "testChangeSkill", 178, 2);
			addCellMethod(avatar, "testGetCard", 176, 4);
			addCellMethod(avatar, "testMaxCrystal", 175);

			// card
			ScriptModule card = addModule("card", 11);
			addStandardProperties(card);
			addProperty(card, "HP", 76, 4, 4, (Int16)0);
			addProperty(card, "armor", 78, 4, 5, (UInt16)0);
			addProperty(card, "att", 77, 4, 6, (UInt16)0);
			addProperty(card, "attSum", 79, 4, 7, (UInt16)0);
			addProperty(card, "cardID", 75, 4, 8, (UInt32)0);
			addProperty(card, "cost", 80, 4, 9, (UInt16)0);
			addProperty(card, "frozen", 91, 4, 10, (Byte)0);
			addProperty(card, "immune", 92, 4, 11, (Byte)0);
			addProperty(card, "isAbled", 89, 4, 12, (Byte)0);
			addProperty(card, "isDivineShield", 88, 4, 13, (Byte)0);
			addProperty(card, "isRush", 86, 4, 14, (Byte)0);
			addProperty(card, "isStealth", 90, 4, 15, (Byte)0);
			addProperty(card, "isTaunt", 85, 4, 16, (Byte)0);
			addProperty(card, "isWindfury", 87, 4, 17, (Byte)0);
			addProperty(card, "maxHP", 84, 4, 18, (Byte)0);
			addProperty(card, "playerID", 82, 4, 19, (Byte)0);
			addProperty(card, "pos", 83, 4, 20, "");
			addProperty(card, "silent", 95, 4, 21, (Byte)0);
			addProperty(card, "type", 81, 4, 22, (UInt16)0);
			addProperty(card, "useSum", 94, 4, 23, (Int16)0);

			addClientMethod(card, "onAtt", 203, 1, 8);
			addClientMethod(card, "onChoose", 204, 2, 60);
			addClientMethod(card, "onEvent", 202, 3, 8, 8, 12);
			addClientMethod(card, "onUse", 201, 4, 8);

			// Card cell methods use utypes 198 to 200 and take arguments of type ENTITY_ID or
			// INT8.
			addCellMethod(card, "reqAtt", 199, 8);
			addCellMethod(card, "reqChoose", 200, 8);
			addCellMethod(card, "reqUse", 198, 8, 6);
		}

		/*
			type helpers
		*/
		static void registerType(UInt16 id, string name, DATATYPE_BASE type)
		{
			datatypes[name] = type;
			// Reads back the object just stored under name, so both maps hold the same instance,
			// null included.
			id2datatypes[id] = datatypes[name];
			datatype2id[name] = id;
		}

		/// <summary>
		/// Creates no new instance, so the alias shares the base name's object. If baseName is
		/// absent, TryGetValue leaves type null and null is registered under the new name and id.
		/// </summary>
		static void registerAliasType(UInt16 id, string name, string baseName)
		{
			DATATYPE_BASE type = null;
			datatypes.TryGetValue(baseName, out type);
			registerType(id, name, type);
		}

		/// <summary>
		/// Assigns the numeric ids used by method argument lists and property defaults. Aliases
		/// come first and reuse base instances; composite types from id 22 on get new instances.
		/// </summary>
		public static void initDefTypes()
		{
			// After this call, id 2, "BOOL" and "UINT8" all lead to one object.
			registerAliasType(2, "BOOL", "UINT8");
			// Re-registers UINT16 under its own name. The instance stays the same and only id 3 is
			// added.
			registerAliasType(3, "UINT16", "UINT16");
			registerAliasType(5, "DBID", "UINT64");
			registerAliasType(4, "ENTITY_UTYPE", "UINT32");
			registerAliasType(6, "INT8", "INT8");
			registerAliasType(7, "INT16", "INT16");
			registerAliasType(8, "ENTITY_ID", "INT32");
			registerAliasType(9, "INT64", "INT64");
			registerAliasType(1, "STRING", "STRING");
			registerAliasType(12, "ERR_MSG", "UNICODE");
			registerAliasType(13, "FLOAT", "FLOAT");
			registerAliasType(14, "DOUBLE", "DOUBLE");
			registerAliasType(10, "PYTHON", "PYTHON");
			// Id 10 is registered four times. The last call, for PY_LIST, decides what
			// id2datatypes[10] holds, while datatype2id maps all four names to 10.
			registerAliasType(10, "PY_DICT", "PY_DICT");
			registerAliasType(10, "PY_TUPLE", "PY_TUPLE");
			registerAliasType(10, "PY_LIST", "PY_LIST");
			registerAliasType(20, "ENTITYCALL", "ENTITYCALL");
			registerAliasType(11, "BLOB", "BLOB");
			registerAliasType(15, "VECTOR2", "VECTOR2");
			registerAliasType(16, "VECTOR3", "VECTOR3");
			registerAliasType(17, "VECTOR4", "VECTOR4");

			// Each composite type gets its own new instance, so id and name lead to one object
			// that no other name shares.
			registerType(22, "CARD_GROUP", new DATATYPE_CARD_GROUP());
			registerType(24, "CARD_GROUP_IN", new DATATYPE_CARD_GROUP_IN());
			registerType(25, "ENTITY_ID_LIST", new DATATYPE_ENTITY_ID_LIST());
			registerType(26, "AVATAR_CARDLIST", new DATATYPE_AVATAR_CARDLIST());
			registerType(27, "ENTITY_LIST", new DATATYPE_ENTITY_LIST());
			registerType(28, "ACCOUNT_DATA", new DATATYPE_ACCOUNT_DATA());
			registerType(29, "STEAL_LIST", new DATATYPE_STEAL_LIST());
			registerType(30, "LAND_INFO", new DATATYPE_LAND_INFO());
			registerType(31, "LAND_LIST", new DATATYPE_LAND_LIST());
			registerType(32, "GJ_INFO", new DATATYPE_GJ_INFO());
			registerType(33, "FRIEND_INFO", new DATATYPE_FRIEND_INFO());
			registerType(34, "FRIEND_INFO2", new DATATYPE_FRIEND_INFO2());
			registerType(35, "APPLY_INFO", new DATATYPE_APPLY_INFO());
			registerType(36, "ACCEPT_INFO", new DATATYPE_ACCEPT_INFO());
			registerType(37, "STEAL_INFO", new DATATYPE_STEAL_INFO());
			registerType(38, "CAN_STEAL_INFO", new DATATYPE_CAN_STEAL_INFO());
			registerType(39, "ITEM_INFO", new DATATYPE_ITEM_INFO());
			registerType(40, "SYS_MESSAGE", new DATATYPE_SYS_MESSAGE());
			registerType(41, "PET_MAP_CONFIG_INFO", new DATATYPE_PET_MAP_CONFIG_INFO());
			registerType(42, "PET_MAP_XYZ", new DATATYPE_PET_MAP_XYZ());
			registerType(43, "PET_MAP_INFO", new DATATYPE_PET_MAP_INFO());
			registerType(45, "PET_SELF_INFO", new DATATYPE_PET_SELF_INFO());
			registerType(47, "PET_INFO", new DATATYPE_PET_INFO());
			registerType(48, "TASK_INFO", new DATATYPE_TASK_INFO());
			registerType(49, "RANK_INFO", new DATATYPE_RANK_INFO());
			registerType(50, "RANK_RECORD", new DATATYPE_RANK_RECORD());
			registerType(51, "RANK_AWARD", new DATATYPE_RANK_AWARD());
			registerType(52, "AWARD_INFO", new DATATYPE_AWARD_INFO());
			registerType(53, "FARM_INFO", new DATATYPE_FARM_INFO());
			registerType(54, "HEART_TRAN", new DATATYPE_HEART_TRAN());
			registerType(55, "CARD_INFOS_LIST", new DATATYPE_CARD_INFOS_LIST());
			registerType(57, "OPEN_PACK_DATA", new DATATYPE_OPEN_PACK_DATA());
			registerType(58, "OPEN_PACK_NAME_DATA", new DATATYPE_OPEN_PACK_NAME_DATA());
			registerType(59, "AVATAR_INFOS", new DATATYPE_AVATAR_INFOS());
			registerType(60, "STR_LIST", new DATATYPE_STR_LIST());
			registerType(61, "AVATAR_INFOS_LIST", new DATATYPE_AVATAR_INFOS_LIST());
			registerType(62, "LLSTRING", new DATATYPE_LLSTRING());
			registerType(64, "OnlinePlayerData", new DATATYPE_OnlinePlayerData());
			registerType(65, "CARD_DATA", new DATATYPE_CARD_DATA());
			registerType(67, "AnonymousArray_67", new DATATYPE_AnonymousArray_67());
			registerType(68, "AnonymousArray_68", new DATATYPE_AnonymousArray_68());
			registerType(69, "AnonymousArray_69", new DATATYPE_AnonymousArray_69());
			registerType(70, "AnonymousArray_70", new DATATYPE_AnonymousArray_70());
			registerType(71, "AnonymousArray_71", new DATATYPE_AnonymousArray_71());
			registerType(72, "AnonymousArray_72", new DATATYPE_AnonymousArray_72());
			// ENTITY_COMPONENT is not in datatypes when this runs, so ids 73, 74, 90, 94, 97 and
			// 101 store null, which the bind loop skips.
			registerAliasType(73, "AnonymousArray_73", "ENTITY_COMPONENT");
			registerAliasType(74, "AnonymousArray_74", "ENTITY_COMPONENT");
			registerType(75, "AnonymousArray_75", new DATATYPE_AnonymousArray_75());
			registerType(76, "AnonymousArray_76", new DATATYPE_AnonymousArray_76());
			registerType(77, "AnonymousArray_77", new DATATYPE_AnonymousArray_77());
			registerType(78, "AnonymousArray_78", new DATATYPE_AnonymousArray_78());
			registerType(79, "AnonymousArray_79", new DATATYPE_AnonymousArray_79());
			registerType(80, "AnonymousArray_80", new DATATYPE_AnonymousArray_80());
			registerType(81, "AnonymousArray_81", new DATATYPE_AnonymousArray_81());
			registerType(82, "AnonymousArray_82", new DATATYPE_AnonymousArray_82());
			registerType(83, "AnonymousArray_83", new DATATYPE_AnonymousArray_83());
			registerType(84, "AnonymousArray_84", new DATATYPE_AnonymousArray_84());
			registerType(85, "AnonymousArray_85", new DATATYPE_AnonymousArray_85());
			registerType(86, "AnonymousArray_86", new DATATYPE_AnonymousArray_86());
			registerType(87, "AnonymousArray_87", new DATATYPE_AnonymousArray_87());
			registerType(88, "AnonymousArray_88", new DATATYPE_AnonymousArray_88());
			registerType(89, "AnonymousArray_89", new DATATYPE_AnonymousArray_89());
			registerAliasType(90, "AnonymousArray_90", "ENTITY_COMPONENT");
			registerType(91, "AnonymousArray_91", new DATATYPE_AnonymousArray_91());
			registerType(92, "AnonymousArray_92", new DATATYPE_AnonymousArray_92());
			registerType(93, "AnonymousArray_93", new DATATYPE_AnonymousArray_93());
			registerAliasType(94, "AnonymousArray_94", "ENTITY_COMPONENT");
			registerType(95, "AnonymousArray_95", new DATATYPE_AnonymousArray_95());
			registerType(96, "AnonymousArray_96", new DATATYPE_AnonymousArray_96());
			registerAliasType(97, "AnonymousArray_97", "ENTITY_COMPONENT");
			registerType(98, "AnonymousArray_98", new DATATYPE_AnonymousArray_98());
			registerType(99, "AnonymousArray_99", new DATATYPE_AnonymousArray_99());
			registerType(100, "AnonymousArray_100", new DATATYPE_AnonymousArray_100());
			registerAliasType(101, "AnonymousArray_101", "ENTITY_COMPONENT");
			registerType(102, "AnonymousArray_102", new DATATYPE_AnonymousArray_102());
			registerType(103, "AnonymousArray_103", new DATATYPE_AnonymousArray_103());
			registerType(104, "AnonymousArray_104", new DATATYPE_AnonymousArray_104());

			// bind is called only after every name and id has been registered. Null entries are
			// skipped. The loop runs over names, so an instance stored under several names, such
			// as UINT8 and BOOL, is bound once per name.
			foreach (string datatypeStr in datatypes.Keys)
			{
				DATATYPE_BASE dataType = datatypes[datatypeStr];
				if (dataType != null)
				{
					dataType.bind();
				}
			}
		}
	}
}
