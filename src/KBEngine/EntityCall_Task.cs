/*
 * Sends task requests to the server's base-side Task component: listing tasks, finishing one and
 * claiming an award. Each method opens a named call with the component property ID, returns early
 * on a null bundle, writes its arguments in order and sends with no callback.
 */
namespace KBEngine
{
	using UnityEngine;
	using System; 
	
	public class EntityBaseEntityCall_TaskBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityBaseEntityCall_TaskBase(ushort ecpID, Int32 eid) : base(eid, "Task")
	    {
	    	entityComponentPropertyID = ecpID;
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
	    }
		
		public void reqFinishTask(UInt32 arg1)
		{
			Bundle bundle = newCall("reqFinishTask", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			sendCall(null);	
		}
		
		/// <summary>
		/// Both arguments are written as UInt32, arg1 first.
		/// </summary>
		public void reqTaskAward(UInt32 arg1,UInt32 arg2)
		{
			Bundle bundle = newCall("reqTaskAward", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			bundle.writeUint32(arg1);
			bundle.writeUint32(arg2);
			sendCall(null);	
		}
		
		public void reqTaskList()
		{
			Bundle bundle = newCall("reqTaskList", entityComponentPropertyID);
			if (bundle == null)
			{
				return;
			}	
			
			sendCall(null);	
		}
		

	}
	
	/// <summary>
	/// Cell-side counterpart with no remote methods; it records only the component property ID,
	/// class name and cell call type.
	/// </summary>
	public class EntityCellEntityCall_TaskBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityCellEntityCall_TaskBase(ushort ecpID, Int32 eid) : base(eid, "Task")
	    {
	    	entityComponentPropertyID = ecpID;
	    	className = "Task";
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
	    }
		

	}
	
} // end namespace
