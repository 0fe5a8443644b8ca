/*
 * The game's enums, with every value the code names. Where the code writes one value under several
 * names, the names are declared as one value; the comments say why. Values the code casts from or
 * to numbers (item ids, price types, server codes) are those numbers.
 */
using System;

// The player's own farm is 0 (Friends.cs tests `(int)farmState != 0`). GameState.farmState is only
// ever set to self, friend or stranger; the views test the own farm as my, mine, at_self, normal or
// Farm (and EFarmState.Home, FARM_STATE.NORMAL) and a visited friend's farm as visitFriend.
public enum FarmState { self = 0, my = self, mine = self, at_self = self, normal = self, Farm = self, friend = 1, visitFriend = friend, stranger = 2 }

public static class EFarmState { public const FarmState Home = FarmState.self; }

public static class FARM_STATE { public const FarmState NORMAL = FarmState.self; }

// GameState.loginType yields visitor for a "yk" guest name, and the views test it as guest.
public enum LoginType { visitor, guest = visitor, account }

// The server's gender: 1 is male (FriendModel maps 1 to boy, the rest to girl).
public enum Gender { none, male, female, boy = male, girl = female }

// Item ids. ResMgr makes one pet pool per value with the name as bundle name, so each id has one
// name here; ItemModel's Kai, Yuan, Tong and Bao are the same items (PetTypeAliases).
public enum PetType
{
    NanShiTang = 1001, NvShiTang = 1002, TongYongTang = 1003, // the three seeds (warehouse farm tab)
    BeiHuoNiang = 2001, FuZhuHuoNiang = 2002,                 // the two fertilisers
    Fruit = 3001, snake = 4001, goldCock = 4050, kai = 4051, yuan = 4052, tong = 4053, bao = 4054,
    Phoenix = 6001, Cat = 7001,                                // the phoenix chain, the default skin
}

public static class PetTypeAliases
{
    extension(PetType)
    {
        public static PetType Kai => PetType.kai;
        public static PetType Yuan => PetType.yuan;
        public static PetType Tong => PetType.tong;
        public static PetType Bao => PetType.bao;
    }
}

// Currency item ids.
public enum BiId { 游戏币 = 1, 钻石 = 2, 开元通宝 = 3, E币 = 4, 人民币 = 5, 金蛋 = 6, ATM币 = 7 }

// Price types (currency item ids) and the default skin item.
public enum ItemType { 金币 = 1, 钻石 = 2, 营养金币 = 4, 人民币 = 5, 蛋 = 6, shengNv = 7001 }

// The price types GameTool.ChangeMonkeyValue keeps whole; the others are hundredths.
public enum PriceType { diamond = 2, recharge = 5, egold = 6 }

// Award types from the server (currency item ids).
public enum AwardType { coins = 1, diamonds = 2, kytb = 3, eCoins = 4 }

// Land types: 0 is a plot not bought yet, 101-104 the land table's types.
public enum LandClassify { green = 0, yellow = 101, red = 102, silver = 103, golden = 104 }

public enum LandType { blank = 0 }

public static class Global { public enum LandType { 使用后不偷的土地 = 105 } }

// Stages cast from the stage number and parsed from the seed table's stage names.
public enum TreeState { none, 幼苗, 成长, 成熟, 摇树, 枯树 }

public enum FeetPetState { none }

public enum TASK_TYPE { WISH = 3 }

// Reply codes to a shake or steal request.
public enum PushMessageComfirmStatus { PUSHMESSAGE_COMFIRM_TYPE_AGREE = 1, PUSHMESSAGE_COMFIRM_TYPE_REJECT = 2 }

// The Java side's jumpState.
public enum JumpState { none, back, waitingForCapture }

// Utils.CheckInBitEnums tests flags.
[Flags]
public enum AR_STATE { none = 0, searching = 1, scanning = 2, capturing = 4, capturePause = 8, captured = 16, phoenixCapturing = 32 }

// GetItemModel indexes the rows InitOnStart counts as 0, so all is putong.
public enum RankMyWeek { putong = 0, all = putong, now, next, nice }

public enum RankDefaultTab { dim, pet, ecoin, coin }

public enum RankTypeTab { week, total, award }

public enum PushType { common, shake, stole, consume, guardian, gift }

public enum ItemInfoType { seed, fertilizer, props, skin, baby, fodder, feedProps, fruit, present, pet, coinPackage, guardian, certificate }

public enum ProductType { coinPackage, seed, fertilizer, props, skin, guardian, pet, fodder, feedProps, diamond }

public enum ShopDefaultTab { coins, seed, fer, props, skin }

public enum feetShopTab { None, fodder, props }

public enum feetWarehouseSate { fodder, prop, certificate }

public enum LandEffectType { coin, ecoin, smSeed, eSeed, liulSeed, fer_grow, fer_mature, Fruit_liulian }

public enum NicknameError { none, empty, space, emoji, sensitivity, overflow }

public enum FriendMessageType { sent, received }

// A friend's steal code from the server; 1 means it can be stolen from.
public enum GStealCode { canStealSucceed = 1 }

// A fence pet's countdown starts hidden.
public enum FencePetUIState { hideCountdown, showCountdown, showHarvest }

public enum BehaviourScenery { fence, road, ar_capture }

public enum ArrowDirection { none, left, right }

public enum ReqMapPetType { MOVE_PET_SELF, ToOpenMap, ToOpenCapture }

public enum PROMPT_TYPE { landscape, portrait }

// Parsed from the NetMessage class names.
public enum MESSAGE_TYPE { NONE, HEARTBEAT, RECONNECT }

public enum PageModel { Login, Home }

public enum AnimationType { }

// Animation clip names of the pets.
public static class pet_anim
{
    public const string attack = "attack";
    public const string idle = "idle";
}
