/*
 * Base-side caller for a battlefield entity; the constructor only sets the base type.
 */
namespace KBEngine
{
	/*
		EntityCall modules for BattleFieldBase
	*/
	
	public class EntityBaseEntityCall_BattleFieldBase : EntityCall
	{
		public EntityBaseEntityCall_BattleFieldBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
	}
}
