/*
 * Cell-side caller for a battlefield entity; the constructor only sets the cell type.
 */
namespace KBEngine
{
	/*
		EntityCall modules for BattleFieldBase
	*/
	
	public class EntityCellEntityCall_BattleFieldBase : EntityCall
	{
		public EntityCellEntityCall_BattleFieldBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
	}
}
