/*
 * Sends the player's land requests to the server's base-side Land component. Each method opens a
 * call named after itself, tagged with the component property ID, writes its arguments in
 * parameter order and sends it with no callback. The cell-side class holds only the ID and call
 * type.
 */
namespace KBEngine
{
	using UnityEngine;
	using System; 
	
	public class EntityBaseEntityCall_LandBase : EntityCall
	{
		/// <summary>
		/// Passed to every newCall so each request is tagged with this component property.
		/// </summary>
		public ushort entityComponentPropertyID;
		
		public EntityBaseEntityCall_LandBase(ushort ecpID, Int32 eid) : base(eid, "Land")
	    {
	    	entityComponentPropertyID = ecpID;
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
	    }
		
		public void reqAllLandInfo(UInt64 arg1)
		{
			Bundle bundle = newCall("reqAllLandInfo", entityComponentPropertyID);
			// A null bundle means the call could not be opened, so the method returns without
			// writing or sending anything.
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint64(arg1);
			// sendCall gets null, so no callback is attached to this request.
			sendCall(null);	
		}
		
		public void reqBuyLand(UInt64 arg1,UInt32 arg2)
		{
			Bundle bundle = newCall("reqBuyLand", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint64(arg1);
			bundle.writeUint32(arg2);
			sendCall(null);	
		}
		
		public void reqChangeLandInfo(UInt32 arg1,string arg2)
		{
			Bundle bundle = newCall("reqChangeLandInfo", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			// A string argument goes out through writeUnicode after the fixed-width UInt32, so the
			// reader must expect that same order.
			bundle.writeUnicode(arg2);
			sendCall(null);	
		}
		
		public void reqGJInfo()
		{
			Bundle bundle = newCall("reqGJInfo", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			// Carries no arguments: only the call name and component property ID are sent.
			sendCall(null);	
		}
		
		public void reqGiveLand(UInt32 arg1,UInt32 arg2)
		{
			Bundle bundle = newCall("reqGiveLand", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			bundle.writeUint32(arg2);
			sendCall(null);	
		}
		
		public void reqLandInfo(UInt32 arg1)
		{
			Bundle bundle = newCall("reqLandInfo", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			sendCall(null);	
		}
		
		public void reqPlant(UInt32 arg1,UInt32 arg2)
		{
			Bundle bundle = newCall("reqPlant", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			bundle.writeUint32(arg2);
			sendCall(null);	
		}
		
		public void reqfertilization(UInt32 arg1,UInt32 arg2,UInt32 arg3)
		{
			Bundle bundle = newCall("reqfertilization", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			bundle.writeUint32(arg2);
			bundle.writeUint32(arg3);
			sendCall(null);	
		}
		

	}
	
	public class EntityCellEntityCall_LandBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityCellEntityCall_LandBase(ushort ecpID, Int32 eid) : base(eid, "Land")
	    {
	    	entityComponentPropertyID = ecpID;
	    	className = "Land";
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
	    }
		

	}
	
} // end namespace
