/*
 * Base-side caller for a card entity; it only sets the base type and has no methods.
 */
namespace KBEngine
{
	/*
		EntityCall modules for cardBase
	*/
	
	public class EntityBaseEntityCall_cardBase : EntityCall
	{
		public EntityBaseEntityCall_cardBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
	}
}
