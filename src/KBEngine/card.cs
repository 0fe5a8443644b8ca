/*
 * Overrides the four cardBase callbacks with empty bodies, so attack, choose, event and use calls
 * do nothing.
 */
namespace KBEngine
{
	//卡牌实体类
    public class card : cardBase
    {
        #region base方法
        public card()
		{
		}
		public override void onAtt(int arg1)
		{
		}
		public override void onChoose(STR_LIST arg1)
		{
		}
		public override void onEvent(int arg1, int arg2, string arg3)
		{
		}
		public override void onUse(int arg1)
		{
		}
		#endregion
    }
} 
