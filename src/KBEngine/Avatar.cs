/*
 * Overrides nine AvatarBase callbacks, from battle messages to card choice and dialogs, each with
 * an empty body, so none of these calls changes client state.
 */
namespace KBEngine
{
	//角色实体类
    public class Avatar : AvatarBase
    {
        #region base方法
        public Avatar()
		{
		}
		public override void battleMsg(string arg1)
		{
		}
		public override void battleResultClientDisplay(int arg1)
		{
		}
		/// <summary>
		/// The id list and the signed byte arrive unread; card choice is not handled here.
		/// </summary>
		public override void beginCardChoose(ENTITY_ID_LIST arg1, sbyte arg2)
		{
		}
		public override void endChooseCard()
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
		public override void onSendDialog(string arg1, string arg2)
		{
		}
		public override void onUse(int arg1)
		{
		}
		#endregion
    }
} 
