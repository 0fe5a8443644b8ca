/*
 * Cell-side bags component caller with no methods; it stores the component ID and sets className
 * and the cell type.
 */
namespace KBEngine
{
	/*
		EntityCall modules for bagsBase
	*/
	
	public class EntityCellEntityCall_bagsBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityCellEntityCall_bagsBase(ushort ecpID, int eid) : 
			base(eid, "bags")
		{
			entityComponentPropertyID = ecpID;
			className = "bags";
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
		
	}
}
