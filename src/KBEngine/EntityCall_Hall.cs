/*
 * Defines base-side and cell-side Hall entity calls that differ only in call type. The caller
 * supplies the entity name, and no component property ID is kept.
 */
namespace KBEngine
{
	using UnityEngine;
	using System; 
	
	public class EntityBaseEntityCall_HallBase : EntityCall
	{
		public EntityBaseEntityCall_HallBase(Int32 eid, string ename) : base(eid, ename)
	    {
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
	    }
		

	}
	
	public class EntityCellEntityCall_HallBase : EntityCall
	{
		public EntityCellEntityCall_HallBase(Int32 eid, string ename) : base(eid, ename)
	    {
	    	type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
	    }
		

	}
	
} // end namespace
