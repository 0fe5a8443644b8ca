/*
 * Builds the remote calls a client sends to the base part of an account entity. Each public method
 * asks newCall for a bundle under its own method name with component ID 0, returns quietly when
 * that gives null, writes its arguments into this.bundle one after another and then calls
 * sendCall. The constructor also creates six component callers that share this entity's id but
 * carry their own component IDs, so their calls reach the components of the same entity.
 */
using System;

namespace KBEngine
{
	/*
		EntityCall modules for AccountBase
	*/
	
	public class EntityBaseEntityCall_AccountBase : EntityCall
	{
		// 顶节点的Entity
		public EntityBaseEntityCall_FarmBase Farm;
		public EntityBaseEntityCall_FriendsBase Friends;
		public EntityBaseEntityCall_LandBase Land;
		public EntityBaseEntityCall_PetBase Pet;
		public EntityBaseEntityCall_TaskBase Task;
		public EntityBaseEntityCall_bagsBase bags;
		
	
		/// <summary>
		/// this.id is read only after the base constructor has run, so the component callers below
		/// get whatever id that constructor set up.
		/// </summary>
		public EntityBaseEntityCall_AccountBase(int eid, string ename) : 
			base(eid, ename)
		{
			// Each component caller keeps its fixed ID and passes it to newCall in place of 0, so
			// the number must match the one the receiving side uses for that component.
			this.Farm = new EntityBaseEntityCall_FarmBase(28, this.id);
			this.Friends = new EntityBaseEntityCall_FriendsBase(11, this.id);
			this.Land = new EntityBaseEntityCall_LandBase(8, this.id);
			this.Pet = new EntityBaseEntityCall_PetBase(25, this.id);
			this.Task = new EntityBaseEntityCall_TaskBase(30, this.id);
			this.bags = new EntityBaseEntityCall_bagsBase(5, this.id);
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
		
		/// <summary>
		/// If newCall returns null, nothing is written or sent, and the caller gets no signal.
		/// Otherwise the string is written first and the 32-bit unsigned value second. The receiver
		/// reads the values in the order they were written, so reordering these writes breaks
		/// decoding.
		/// </summary>
		public void reqATMRecharge(string arg1, uint arg2) {
			Bundle pBundle = newCall("reqATMRecharge", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.bundle.writeUint32((UInt32)arg2);
			this.sendCall(null);
		}
		
		/// <summary>
		/// Methods with no arguments send only what newCall put into the bundle.
		/// </summary>
		public void reqAccountCardData() {
			Bundle pBundle = newCall("reqAccountCardData", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqAvatarList() {
			Bundle pBundle = newCall("reqAvatarList", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqBindAccount(string arg1, string arg2) {
			Bundle pBundle = newCall("reqBindAccount", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.bundle.writeUnicode(arg2);
			this.sendCall(null);
		}
		
		/// <summary>
		/// reqBuyWithGold and reqBuyWithRMB both write one signed 64-bit value and differ only in
		/// the method name.
		/// </summary>
		public void reqBuyWithGold(long arg1) {
			Bundle pBundle = newCall("reqBuyWithGold", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt64(arg1);
			this.sendCall(null);
		}
		
		public void reqBuyWithRMB(long arg1) {
			Bundle pBundle = newCall("reqBuyWithRMB", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt64(arg1);
			this.sendCall(null);
		}
		
		/// <summary>
		/// The card list is not written field by field. It goes to the datatype registered under ID
		/// 26 in EntityDef.id2datatypes, cast to DATATYPE_AVATAR_CARDLIST. If another type is
		/// registered there, the cast throws after the first sbyte is written, and sendCall is
		/// never reached.
		/// </summary>
		public void reqChangeAvatar(sbyte arg1, AVATAR_CARDLIST arg2, string arg3, sbyte arg4) {
			Bundle pBundle = newCall("reqChangeAvatar", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt8(arg1);
			((DATATYPE_AVATAR_CARDLIST)EntityDef.id2datatypes[(UInt16)26]).addToStreamEx(this.bundle, arg2);
			this.bundle.writeUnicode(arg3);
			this.bundle.writeInt8(arg4);
			this.sendCall(null);
		}
		
		public void reqChangeData(byte arg1, uint arg2, byte arg3) {
			Bundle pBundle = newCall("reqChangeData", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUint8((Byte)arg1);
			this.bundle.writeUint32((UInt32)arg2);
			this.bundle.writeUint8((Byte)arg3);
			this.sendCall(null);
		}
		
		public void reqChangeName(string arg1) {
			Bundle pBundle = newCall("reqChangeName", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		public void reqData(UInt64 arg1) {
			Bundle pBundle = newCall("reqData", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.sendCall(null);
		}
		
		public void reqGetClient() {
			Bundle pBundle = newCall("reqGetClient", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqHasEnteredBattlefiled() {
			Bundle pBundle = newCall("reqHasEnteredBattlefiled", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqInf() {
			Bundle pBundle = newCall("reqInf", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		/// <summary>
		/// Writes an unsigned 64-bit value, then two unsigned 32-bit values, then a float.
		/// </summary>
		public void reqJiDangRecharge(ulong arg1, uint arg2, uint arg3, float arg4) {
			Bundle pBundle = newCall("reqJiDangRecharge", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint32((UInt32)arg2);
			this.bundle.writeUint32((UInt32)arg3);
			this.bundle.writeFloat((float)arg4);
			this.sendCall(null);
		}
		
		public void reqMoney() {
			Bundle pBundle = newCall("reqMoney", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqOpeningPack() {
			Bundle pBundle = newCall("reqOpeningPack", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqPlayerSum() {
			Bundle pBundle = newCall("reqPlayerSum", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqRemoveAvatar(byte arg1) {
			Bundle pBundle = newCall("reqRemoveAvatar", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUint8((Byte)arg1);
			this.sendCall(null);
		}
		
		public void reqSendRankAward() {
			Bundle pBundle = newCall("reqSendRankAward", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqStartMarch(short arg1) {
			Bundle pBundle = newCall("reqStartMarch", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt16((Int16)arg1);
			this.sendCall(null);
		}
		
		public void reqStopMarch() {
			Bundle pBundle = newCall("reqStopMarch", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		/// <summary>
		/// The four rank queries each send one string and differ only in the method name.
		/// </summary>
		public void reqTotalRank(string arg1) {
			Bundle pBundle = newCall("reqTotalRank", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		public void reqTotalself(string arg1) {
			Bundle pBundle = newCall("reqTotalself", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		public void reqWeekRank(string arg1) {
			Bundle pBundle = newCall("reqWeekRank", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		public void reqWeekself(string arg1) {
			Bundle pBundle = newCall("reqWeekself", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
	}
}
