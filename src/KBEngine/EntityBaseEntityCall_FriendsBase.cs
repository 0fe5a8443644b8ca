/*
 * Builds outgoing calls from the client to the base side of a "Friends" entity component. Each
 * public method opens a call by name with newCall, writes its arguments into this.bundle in
 * parameter order, and sends it with sendCall(null). When newCall returns null, the method returns
 * before writing or sending anything. The single list argument is written through the serializer
 * registered in EntityDef.id2datatypes under id 81, and every other argument is written directly
 * with a fixed width.
 */
using System;

namespace KBEngine
{
	/*
		EntityCall modules for FriendsBase
	*/
	
	public class EntityBaseEntityCall_FriendsBase : EntityCall
	{
		/// <summary>
		/// Passed with the method name to every newCall. It is set once in the constructor.
		/// </summary>
		public ushort entityComponentPropertyID;
		
		/// <summary>
		/// Binds the call object to entity id eid under the name "Friends" and marks it as a
		/// base-type entity call.
		/// </summary>
		public EntityBaseEntityCall_FriendsBase(ushort ecpID, int eid) : 
			base(eid, "Friends")
		{
			entityComponentPropertyID = ecpID;
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
		
		/// <summary>
		/// Writes two uint64 values followed by one byte.
		/// </summary>
		public void reqAcceptSteal(ulong arg1, ulong arg2, byte arg3) {
			Bundle pBundle = newCall("reqAcceptSteal", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.bundle.writeUint8((Byte)arg3);
			this.sendCall(null);
		}
		
		public void reqAcceptYaoShu(ulong arg1, ulong arg2, byte arg3) {
			Bundle pBundle = newCall("reqAcceptYaoShu", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.bundle.writeUint8((Byte)arg3);
			this.sendCall(null);
		}
		
		public void reqAddFriend(ulong arg1, byte arg2) {
			Bundle pBundle = newCall("reqAddFriend", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint8((Byte)arg2);
			this.sendCall(null);
		}
		
		/// <summary>
		/// The string is written with writeUnicode, which is the same encoding used for the record
		/// strings elsewhere in these types.
		/// </summary>
		public void reqAllSysMessage(string arg1) {
			Bundle pBundle = newCall("reqAllSysMessage", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		/// <summary>
		/// The two uint64 values come first and the string is last, unlike reqSteal, which puts its
		/// string in the middle.
		/// </summary>
		public void reqApplySteal(ulong arg1, ulong arg2, string arg3) {
			Bundle pBundle = newCall("reqApplySteal", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.bundle.writeUnicode(arg3);
			this.sendCall(null);
		}
		
		public void reqApplyYaoShu(ulong arg1) {
			Bundle pBundle = newCall("reqApplyYaoShu", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.sendCall(null);
		}
		
		public void reqCancelAddFriend(ulong arg1) {
			Bundle pBundle = newCall("reqCancelAddFriend", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.sendCall(null);
		}
		
		/// <summary>
		/// The list is written as a uint32 count and then each uint64, with arg2 after it. For arg1
		/// = [5, 9] and arg2 = 7, the bundle receives 2, 5, 9 and then 7.
		/// </summary>
		public void reqCheckCanSteal(System.Collections.Generic.List<ulong> arg1, ulong arg2) {
			Bundle pBundle = newCall("reqCheckCanSteal", entityComponentPropertyID);
			if(pBundle == null)
				return;
			((DATATYPE_AnonymousArray_81)EntityDef.id2datatypes[(UInt16)81]).addToStreamEx(this.bundle, arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.sendCall(null);
		}
		
		/// <summary>
		/// Writes three uint64 values and nothing else.
		/// </summary>
		public void reqCheckMessageCanSteal(ulong arg1, ulong arg2, ulong arg3) {
			Bundle pBundle = newCall("reqCheckMessageCanSteal", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.bundle.writeUint64((UInt64)arg3);
			this.sendCall(null);
		}
		
		public void reqDelFriend(ulong arg1) {
			Bundle pBundle = newCall("reqDelFriend", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.sendCall(null);
		}
		
		/// <summary>
		/// Takes no arguments, so only the opened call itself is sent. reqFriendList,
		/// reqFriendMessageList and reqYaoShuStatus work the same way.
		/// </summary>
		public void reqFriendApplyList() {
			Bundle pBundle = newCall("reqFriendApplyList", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqFriendList() {
			Bundle pBundle = newCall("reqFriendList", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqFriendMessageList() {
			Bundle pBundle = newCall("reqFriendMessageList", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqMessageAward(ulong arg1) {
			Bundle pBundle = newCall("reqMessageAward", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.sendCall(null);
		}
		
		public void reqOpenFriendList(string arg1) {
			Bundle pBundle = newCall("reqOpenFriendList", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		public void reqReadMessage(string arg1) {
			Bundle pBundle = newCall("reqReadMessage", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		/// <summary>
		/// Writes the same layout as reqAddFriend, a uint64 followed by a byte. Only the method
		/// name sent to newCall differs.
		/// </summary>
		public void reqRespondAddFriend(ulong arg1, byte arg2) {
			Bundle pBundle = newCall("reqRespondAddFriend", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint8((Byte)arg2);
			this.sendCall(null);
		}
		
		/// <summary>
		/// The order is uint64, string, uint64. Swapping arguments of the same type would still
		/// compile but would change what the receiver reads.
		/// </summary>
		public void reqSteal(ulong arg1, string arg2, ulong arg3) {
			Bundle pBundle = newCall("reqSteal", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUnicode(arg2);
			this.bundle.writeUint64((UInt64)arg3);
			this.sendCall(null);
		}
		
		public void reqYaoShu(ulong arg1, ulong arg2) {
			Bundle pBundle = newCall("reqYaoShu", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.sendCall(null);
		}
		
		public void reqYaoShuStatus() {
			Bundle pBundle = newCall("reqYaoShuStatus", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
	}
}
