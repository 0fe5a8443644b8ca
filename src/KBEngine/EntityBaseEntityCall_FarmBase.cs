/*
 * Sends the farm component's remote calls to the base part of the entity that owns it. The
 * constructor passes the owner's entity id and the fixed name "Farm" to the base class. It keeps
 * ecpID in entityComponentPropertyID, and each method hands that ID to newCall so the call reaches
 * this component rather than the entity itself. Each method returns quietly when newCall gives
 * null. Otherwise it writes its unsigned 32- and 64-bit arguments into this.bundle in parameter
 * order and calls sendCall. The account caller creates one with ID 28.
 */
using System;

namespace KBEngine
{
	/*
		EntityCall modules for FarmBase
	*/
	
	public class EntityBaseEntityCall_FarmBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityBaseEntityCall_FarmBase(ushort ecpID, int eid) : 
			base(eid, "Farm")
		{
			entityComponentPropertyID = ecpID;
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
		
		public void reqAllFarmInfo(ulong arg1) {
			Bundle pBundle = newCall("reqAllFarmInfo", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint64((UInt64)arg1);
			this.sendCall(null);
		}
		
		public void reqBuyFarm(uint arg1) {
			Bundle pBundle = newCall("reqBuyFarm", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint32((UInt32)arg1);
			this.sendCall(null);
		}
		
		public void reqEatfodder(uint arg1, uint arg2, uint arg3) {
			Bundle pBundle = newCall("reqEatfodder", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint32((UInt32)arg1);
			this.bundle.writeUint32((UInt32)arg2);
			this.bundle.writeUint32((UInt32)arg3);
			this.sendCall(null);
		}
		
		public void reqFeeding(uint arg1, uint arg2) {
			Bundle pBundle = newCall("reqFeeding", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint32((UInt32)arg1);
			this.bundle.writeUint32((UInt32)arg2);
			this.sendCall(null);
		}
		
		public void reqGetAward(uint arg1) {
			Bundle pBundle = newCall("reqGetAward", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint32((UInt32)arg1);
			this.sendCall(null);
		}
		
		public void reqStroke(uint arg1, ulong arg2) {
			Bundle pBundle = newCall("reqStroke", entityComponentPropertyID);
			if(pBundle == null)
				return;
			this.bundle.writeUint32((UInt32)arg1);
			this.bundle.writeUint64((UInt64)arg2);
			this.sendCall(null);
		}
	}
}
