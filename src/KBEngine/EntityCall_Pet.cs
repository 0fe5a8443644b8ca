/*
 * Sends pet requests to the server's base-side Pet component. Each method opens a named call with
 * the component property ID, returns early when no bundle is available, writes its arguments in
 * parameter order and sends with no callback. The cell-side class has no remote methods.
 */
namespace KBEngine
{
	using UnityEngine;
	using System; 
	
	public class EntityBaseEntityCall_PetBase : EntityCall
	{
		/// <summary>
		/// Passed to newCall in every request to tag it with this component property.
		/// </summary>
		public ushort entityComponentPropertyID;
		
		public EntityBaseEntityCall_PetBase(ushort ecpID, Int32 eid) : base(eid, "Pet")
	    {
	    	entityComponentPropertyID = ecpID;
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
	    }
		
		public void reqAllPetInfo(UInt64 arg1)
		{
			Bundle bundle = newCall("reqAllPetInfo", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint64(arg1);
			sendCall(null);	
		}
		
		public void reqCatchPet(string arg1,UInt32 arg2,UInt32 arg3)
		{
			Bundle bundle = newCall("reqCatchPet", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			// The string is written first, then the two UInt32 values; reordering these writes
			// changes the message.
			bundle.writeUnicode(arg1);
			bundle.writeUint32(arg2);
			bundle.writeUint32(arg3);
			sendCall(null);	
		}
		
		/// <summary>
		/// reqPetCompound and reqPetSelfInfo send only the call header, with no arguments.
		/// </summary>
		public void reqPetCompound()
		{
			Bundle bundle = newCall("reqPetCompound", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			sendCall(null);	
		}
		
		public void reqPetHarvest(UInt64 arg1)
		{
			Bundle bundle = newCall("reqPetHarvest", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint64(arg1);
			sendCall(null);	
		}
		
		public void reqPetMapInfo(string arg1)
		{
			Bundle bundle = newCall("reqPetMapInfo", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUnicode(arg1);
			sendCall(null);	
		}
		
		public void reqPetSelfInfo()
		{
			Bundle bundle = newCall("reqPetSelfInfo", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			sendCall(null);	
		}
		

	}
	
	/// <summary>
	/// Unlike the base-side class, this one also sets className, to the same name passed to the
	/// base constructor.
	/// </summary>
	public class EntityCellEntityCall_PetBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityCellEntityCall_PetBase(ushort ecpID, Int32 eid) : base(eid, "Pet")
	    {
	    	entityComponentPropertyID = ecpID;
	    	className = "Pet";
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
	    }
		

	}
	
} // end namespace
