/*
 * Base-side caller for an avatar entity; it only sets the base type and has no methods.
 */
namespace KBEngine
{
	/*
		EntityCall modules for AvatarBase
	*/
	
	public class EntityBaseEntityCall_AvatarBase : EntityCall
	{
		public EntityBaseEntityCall_AvatarBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}
	}
}
