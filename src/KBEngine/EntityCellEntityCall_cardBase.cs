/*
 * Sends three calls to the cell part of a card entity, all with component ID 0. Each returns
 * quietly when newCall gives null. reqUse writes a signed 32-bit value followed by a signed 8-bit
 * one, and the other two write one signed 32-bit value.
 */
using System;

namespace KBEngine
{
	/*
		EntityCall modules for cardBase
	*/
	
	public class EntityCellEntityCall_cardBase : EntityCall
	{
		public EntityCellEntityCall_cardBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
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
		
		public void reqUse(int arg1, sbyte arg2) {
			Bundle pBundle = newCall("reqUse", 0);
			if(pBundle == null)
				return;
			this.bundle.writeInt32((Int32)arg1);
			this.bundle.writeInt8((SByte)arg2);
			this.sendCall(null);
		}
	}
}
