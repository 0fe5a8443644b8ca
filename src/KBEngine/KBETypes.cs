/*
 * Declares the plain records and list types that the DATATYPE_ serializers create, fill and write.
 * Each record holds public fields that default to 0 or an empty string, so a new instance never
 * has a null string. The list types derive from List<T>, so a serializer can create one with new
 * and fill it with Add in stream order.
 */
namespace KBEngine
{
	using System;
	using System.Collections.Generic;

	// Data types of the entity defs (types.xml)

	public class ITEM_INFO
	{
		public UInt64 ItemUID = 0;
		public Int32 ItemType = 0;
		public UInt32 ItemNum = 0;
		public Byte State = 0;
		public UInt32 EndTime = 0;
		public UInt32 Property1 = 0;
	}

	public class FRIEND_INFO
	{
		public string uid = "";
		public Byte online = 0;
		public UInt64 DBID = 0;
		public string Name = "";
		public UInt32 Icon = 0;
		public Byte gender = 0;
		public Byte CanSteal = 0;
		public Byte Accept = 0;
		public Byte CanStroke = 0;
	}

	public class FRIEND_INFO2
	{
		public UInt64 DBID = 0;
		public string Name = "";
		public UInt32 Icon = 0;
		public Byte gender = 0;
		public UInt32 MessageType = 0;
	}

	public class RANK_INFO
	{
		public string uid = "";
		public UInt32 rank = 0;
		public string playerName = "";
		public UInt32 score = 0;
	}

	public class RANK_RECORD
	{
		public string type = "";
		public UInt32 rank = 0;
		public string title = "";
		public UInt32 score = 0;
	}

	public class RANK_AWARD
	{
		public string Type = "";
		public string award = "";
	}

	/// <summary>
	/// ItemType is signed here and in ITEM_INFO and STEAL_INFO, but unsigned in LAND_INFO and
	/// FARM_INFO.
	/// </summary>
	public class AWARD_INFO
	{
		public Int32 ItemType = 0;
		public UInt32 ItemNum = 0;
	}

	public class TASK_INFO
	{
		public UInt32 TaskType = 0;
		public UInt32 FinishNum = 0;
		public UInt32 CanAward = 0;
		public UInt64 Endtime = 0;
	}

	public class PET_INFO
	{
		public UInt64 UUID = 0;
		public UInt32 PetType = 0;
		public UInt64 Endtime = 0;
	}

	public class PET_MAP_XYZ
	{
		public UInt32 PetType = 0;
		public UInt32 PetNum = 0;
	}

	public class PET_MAP_INFO
	{
		public string cityName = "";
		public string position = "";
		public UInt32 radius = 0;
		public UInt64 refreshEndTime = 0;
		/// <summary>
		/// Starts as an empty list rather than null; PET_SELF_INFO does the same.
		/// </summary>
		public List<PET_MAP_XYZ> PetXYZList = new List<PET_MAP_XYZ>();
	}

	public class PET_SELF_INFO
	{
		public UInt32 radius = 0;
		public UInt64 refreshEndTime = 0;
		public List<PET_MAP_XYZ> PetXYZList = new List<PET_MAP_XYZ>();
	}

	/// <summary>
	/// Every field is a string, including radius, which is a UInt32 in PET_MAP_INFO and
	/// PET_SELF_INFO.
	/// </summary>
	public class PET_MAP_CONFIG_INFO
	{
		public string cityName = "";
		public string position = "";
		public string location = "";
		public string radius = "";
		public string Scycle = "";
		public string Ecycle = "";
		public string Stime = "";
		public string Etime = "";
		public string frequence = "";
		public string gen_min = "";
		public string gen_max = "";
		public string gen_id = "";
		public string spe_min = "";
		public string spe_max = "";
		public string spe_id = "";
		public string spe_prob = "";
		public string spe_prob_list = "";
		public string enable = "";
	}

	public class FARM_INFO
	{
		public UInt32 ID = 0;
		public UInt32 ItemType = 0;
		public Byte stage = 0;
		public UInt32 stageSurplusTime = 0;
		public UInt32 stageEndTime = 0;
		public UInt32 eatEndtime = 0;
		public string StrokeList = "";
	}

	/// <summary>
	/// The field order and types match the read and write order in DATATYPE_LAND_INFO exactly, so
	/// no field needs a cast. Reordering fields here does not change the stream, but changing a
	/// type would no longer match the serializer's readUint32 or readUint8 calls.
	/// </summary>
	public class LAND_INFO
	{
		public UInt32 ID = 0;
		public UInt32 LandType = 0;
		public UInt32 ItemType = 0;
		public UInt32 UseNum = 0;
		public Byte stage = 0;
		public UInt32 EndTime = 0;
		public UInt32 surpHarvest = 0;
		public UInt32 Harvest = 0;
		public Byte State = 0;
		public string StealList = "";
	}

	/// <summary>
	/// DATATYPE_LAND_LIST creates this type directly and fills it element by element, after a
	/// uint32 count.
	/// </summary>
	public class LAND_LIST : List<LAND_INFO> { }

	public class GJ_INFO
	{
		public UInt32 GJType = 0;
		public UInt32 GJEndtime = 0;
		public UInt32 GJGetEndtime = 0;
	}

	/// <summary>
	/// The field types match the widths used in DATATYPE_ACCOUNT_DATA: a string, then single-byte,
	/// uint32 and uint64 fields in the same order as the stream.
	/// </summary>
	public class ACCOUNT_DATA
	{
		public string name = "";
		public Byte gender = 0;
		public UInt32 Icon = 0;
		public Byte FirstLogin = 0;
		public Byte FirstRecharge = 0;
		public UInt64 money = 0;
		public UInt64 skin = 0;
		public UInt64 diamond = 0;
		public UInt64 eglod = 0;
		public UInt64 kglod = 0;
		public UInt64 JiDang = 0;
		public UInt64 ATM = 0;
	}

	public class HEART_TRAN
	{
		public UInt64 TranUID = 0;
		public string Url = "";
		public string param = "";
	}

	public class SYS_MESSAGE
	{
		public UInt64 MesaageUUID = 0;
		public UInt64 time = 0;
		public UInt32 MessageID = 0;
		public UInt64 Endtime = 0;
		public string ArgList = "";
	}

	public class STEAL_INFO
	{
		public UInt32 LandID = 0;
		public Int32 ItemType = 0;
		public UInt32 StealValue = 0;
	}

	public class CAN_STEAL_INFO
	{
		public UInt64 DBID = 0;
		public Byte CanSteal = 0;
	}

	public class APPLY_INFO
	{
		public UInt64 DBID = 0;
		public Byte IsYao = 0;
	}

	public class ACCEPT_INFO
	{
		public UInt64 DBID = 0;
		public UInt64 YaoEndTime = 0;
	}

	public class OPEN_PACK_DATA
	{
		public UInt64 card1 = 0;
		public UInt64 card2 = 0;
		public UInt64 card3 = 0;
		public UInt64 card4 = 0;
		public UInt64 card5 = 0;
	}

	public class OPEN_PACK_NAME_DATA
	{
		public string card1 = "";
		public string card2 = "";
		public string card3 = "";
		public string card4 = "";
		public string card5 = "";
	}

	/// <summary>
	/// Serialized by DATATYPE_AVATAR_CARDLIST as a count followed by uint64 values.
	/// </summary>
	public class AVATAR_CARDLIST : List<UInt64> { }

	public class AVATAR_INFOS
	{
		public string name = "";
		public Byte roleType = 0;
		/// <summary>
		/// Initialized to an empty list, so it is never null on a new AVATAR_INFOS.
		/// </summary>
		public AVATAR_CARDLIST cardList = new AVATAR_CARDLIST();
	}

	public class AVATAR_INFOS_LIST : List<AVATAR_INFOS> { }

	public class CARD_DATA
	{
		public List<UInt64> value = new List<UInt64>();
	}

	public class CARD_INFOS_LIST
	{
		public List<UInt64> values = new List<UInt64>();
	}

	/// <summary>
	/// Has the same element type, and in DATATYPE_CARD_GROUP the same stream layout, as
	/// AVATAR_CARDLIST.
	/// </summary>
	public class CARD_GROUP : List<UInt64> { }

	/// <summary>
	/// The elements are signed, matching the readInt32 and writeInt32 calls in
	/// DATATYPE_ENTITY_ID_LIST.
	/// </summary>
	public class ENTITY_ID_LIST : List<Int32> { }

	public class STR_LIST : List<string> { }

	/// <summary>
	/// A list of lists of strings. Each inner list can have its own length.
	/// </summary>
	public class LLSTRING : List<List<string>> { }

	/// <summary>
	/// Each element is a separate byte array.
	/// </summary>
	public class OnlinePlayerData : List<byte[]> { }
}
