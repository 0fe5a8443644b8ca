/*
 * Cell-side farm component caller with no methods; it stores the component ID and sets className
 * and the cell type.
 */
namespace KBEngine
{
	/*
		EntityCall modules for FarmBase
	*/
	
	public class EntityCellEntityCall_FarmBase : EntityCall
	{
		public ushort entityComponentPropertyID;
		
		public EntityCellEntityCall_FarmBase(ushort ecpID, int eid) : 
			base(eid, "Farm")
		{
			entityComponentPropertyID = ecpID;
			className = "Farm";
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
		
	}
}
