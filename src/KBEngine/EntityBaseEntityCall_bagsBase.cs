/*
 * Sends remote calls for the bags component to the base part of its owning entity. The ID given to
 * the constructor is stored and passed to newCall by each method, which sends the call to this
 * component instead of to the entity. The owner's id and the name "bags" go to the base class.
 * Each method returns quietly if newCall gives null. Otherwise it writes its signed 32- and
 * 64-bit, unsigned 64-bit or string arguments into this.bundle in parameter order before sendCall.
 */
using System;

namespace KBEngine
{
	/*
		EntityCall modules for bagsBase
	*/
	
	public class EntityBaseEntityCall_bagsBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityBaseEntityCall_bagsBase(ushort ecpID, int eid) : 
			base(eid, "bags")
		{
			entityComponentPropertyID = ecpID;
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
		
		public void reqBags() {
			Bundle pBundle = newCall("reqBags", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.sendCall(null);
		}
		
		public void reqBuyItem(int arg1, int arg2) {
			Bundle pBundle = newCall("reqBuyItem", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeInt32((Int32)arg1);
			this.bundle.writeInt32((Int32)arg2);
			this.sendCall(null);
		}
		
		public void reqGivingItem(ulong arg1, long arg2, int arg3) {
			Bundle pBundle = newCall("reqGivingItem", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.bundle.writeInt64((Int64)arg2);
			this.bundle.writeInt32((Int32)arg3);
			this.sendCall(null);
		}
		
		public void reqReadTtem(string arg1) {
			Bundle pBundle = newCall("reqReadTtem", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUnicode(arg1);
			this.sendCall(null);
		}
		
		public void reqRechargeOrder(int arg1, int arg2) {
			Bundle pBundle = newCall("reqRechargeOrder", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeInt32((Int32)arg1);
			this.bundle.writeInt32((Int32)arg2);
			this.sendCall(null);
		}
		
		public void reqUseItem(long arg1, int arg2) {
			Bundle pBundle = newCall("reqUseItem", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeInt64((Int64)arg1);
			this.bundle.writeInt32((Int32)arg2);
			this.sendCall(null);
		}
	}
}
