/*
 * Holds a cell-side Friends entity call that stores its component property ID, sets the cell call
 * type, and defines no remote methods.
 */
namespace KBEngine
{
	using UnityEngine;
	using System; 
	
	public class EntityCellEntityCall_FriendsBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityCellEntityCall_FriendsBase(ushort ecpID, Int32 eid) : base(eid, "Friends")
	    {
	    	entityComponentPropertyID = ecpID;
	    	className = "Friends";
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
	    }
		

	}
	
} // end namespace
