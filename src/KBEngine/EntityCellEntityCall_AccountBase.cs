/*
 * Cell-side counterpart of the account caller with no methods of its own. It builds six cell-typed
 * component callers with the same component IDs as the base version, each taking this entity's id
 * after the base constructor has run.
 */
namespace KBEngine
{
	/*
		EntityCall modules for AccountBase
	*/
	
	public class EntityCellEntityCall_AccountBase : EntityCall
	{
		// 顶节点的Entity
		public EntityCellEntityCall_FarmBase Farm;
		public EntityCellEntityCall_FriendsBase Friends;
		public EntityCellEntityCall_LandBase Land;
		public EntityCellEntityCall_PetBase Pet;
		public EntityCellEntityCall_TaskBase Task;
		public EntityCellEntityCall_bagsBase bags;
		
	
		public EntityCellEntityCall_AccountBase(int eid, string ename) : 
			base(eid, ename)
		{
			this.Farm = new EntityCellEntityCall_FarmBase(28, this.id);
			this.Friends = new EntityCellEntityCall_FriendsBase(11, this.id);
			this.Land = new EntityCellEntityCall_LandBase(8, this.id);
			this.Pet = new EntityCellEntityCall_PetBase(25, this.id);
			this.Task = new EntityCellEntityCall_TaskBase(30, this.id);
			this.bags = new EntityCellEntityCall_bagsBase(5, this.id);
			this.type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
		
	}
}
