/*
 * Sends the avatar's remote calls to the cell part of the entity, each with component ID 0 so the
 * call targets the entity itself. Each method asks newCall for a bundle, returns without any
 * signal when it is null, writes its arguments into this.bundle in parameter order and ends with
 * sendCall. onBeginChooseCard hands its ID list to the datatype registered under ID 25 in
 * EntityDef.id2datatypes, and the cast to DATATYPE_ENTITY_ID_LIST throws if another type is
 * registered there. reqAtt, reqChoose and reqUse write the same layout as their namesakes on the
 * card cell caller.
 */
using System;

namespace KBEngine
{
	/*
		EntityCall modules for AvatarBase
	*/
	
	public class EntityCellEntityCall_AvatarBase : EntityCall
	{
		public EntityCellEntityCall_AvatarBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
		
		public void onBeginChooseCard(ENTITY_ID_LIST arg1) {
			Bundle pBundle = newCall("onBeginChooseCard", 0);
			if(pBundle == null)
				return;
			((DATATYPE_ENTITY_ID_LIST)EntityDef.id2datatypes[(UInt16)25]).addToStreamEx(this.bundle, arg1);
			this.sendCall(null);
		}
		
		public void reqAtt(int arg1) {
			Bundle pBundle = newCall("reqAtt", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt32((Int32)arg1);
			this.sendCall(null);
		}
		
		public void reqChoose(int arg1) {
			Bundle pBundle = newCall("reqChoose", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt32((Int32)arg1);
			this.sendCall(null);
		}
		
		public void reqEndRound() {
			Bundle pBundle = newCall("reqEndRound", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqGiveUp() {
			Bundle pBundle = newCall("reqGiveUp", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqSendDialog(string arg1, string arg2) {
			Bundle pBundle = newCall("reqSendDialog", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.bundle.writeUnicode(arg2);
			this.sendCall(null);
		}
		
		public void reqUse(int arg1, sbyte arg2) {
			Bundle pBundle = newCall("reqUse", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt32((Int32)arg1);
			this.bundle.writeInt8((SByte)arg2);
			this.sendCall(null);
		}
		
		public void testAddTime() {
			Bundle pBundle = newCall("testAddTime", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void testChangeSkill(byte arg1) {
			Bundle pBundle = newCall("testChangeSkill", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUint8((Byte)arg1);
			this.sendCall(null);
		}
		
		public void testGetCard(uint arg1) {
			Bundle pBundle = newCall("testGetCard", 0);
			if(pBundle == null)
				return;
			this.bundle.writeUint32((UInt32)arg1);
			this.sendCall(null);
		}
		
		public void testMaxCrystal() {
			Bundle pBundle = newCall("testMaxCrystal", 0);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
	}
}
