/*
 * Adds no behaviour to BattleFieldBase; its constructor body is empty.
 */
namespace KBEngine
{
	//战场实体类
    public class BattleField : BattleFieldBase
    {
        #region base方法
        public BattleField()
		{
		}
		#endregion
    }
} 
