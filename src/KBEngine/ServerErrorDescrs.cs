/*
 * Static table that maps each server error code to its name and its user-facing text. The static
 * constructor fills it, and C# runs that constructor before serverErrs is first touched, so
 * readers never see an empty table. LoginView looks up descr here to show why a login failed.
 */
namespace KBEngine
{
	using System;
	using System.Collections.Generic;

	/*
		Server error codes (server_errors) with their names and descriptions
	*/
	public class ServerErrorDescrs
	{
		/// <summary>
		/// One row of the table. id repeats the dictionary key, so a row passed on its own still
		/// carries its code.
		/// </summary>
		public struct ServerErr
		{
			public UInt16 id;
			public string name;
			public string descr;
		}

		public static Dictionary<UInt16, ServerErr> serverErrs = new Dictionary<UInt16, ServerErr>();

		/// <summary>
		/// add uses the indexer, not Add. A repeated id therefore replaces the earlier row instead
		/// of throwing.
		/// </summary>
		static void add(UInt16 id, string name, string descr)
		{
			serverErrs[id] = new ServerErr { id = id, name = name, descr = descr };
		}

		static ServerErrorDescrs()
		{
			add(0, "SUCCESS", "成功。");
			add(1, "SERVER_ERR_SRV_NO_READY", "服务器还没有准备好。");
			add(2, "SERVER_ERR_SRV_OVERLOAD", "服务器人数已满，请稍后再试。");
			add(3, "SERVER_ERR_ILLEGAL_LOGIN", "非法登录。");
			add(4, "SERVER_ERR_NAME_PASSWORD", "账号或密码不正确。");
			add(5, "SERVER_ERR_NAME", "账号不正确。");
			add(6, "SERVER_ERR_PASSWORD", "密码不正确。");
			add(7, "SERVER_ERR_ACCOUNT_CREATE_FAILED", "创建账号失败。");
			add(8, "SERVER_ERR_BUSY", "服务器繁忙，请稍后再试。");
			add(9, "SERVER_ERR_ACCOUNT_LOGIN_ANOTHER", "您的账号已在别处登录。");
			add(10, "SERVER_ERR_ACCOUNT_IS_ONLINE", "您的账号已经在线。");
			add(11, "SERVER_ERR_PROXY_DESTROYED", "与服务器的连接已断开。");
			add(12, "SERVER_ERR_ENTITYDEFS_NOT_MATCH", "客户端数据与服务器不一致，请更新。");
			add(13, "SERVER_ERR_IN_SHUTTINGDOWN", "服务器正在关闭。");
			add(14, "SERVER_ERR_NAME_MAIL", "邮箱地址不正确。");
			add(15, "SERVER_ERR_ACCOUNT_LOCK", "账号已被冻结。");
			add(16, "SERVER_ERR_ACCOUNT_DEADLINE", "账号已过期。");
			add(17, "SERVER_ERR_ACCOUNT_NOT_ACTIVATED", "账号尚未激活。");
			add(18, "SERVER_ERR_VERSION_NOT_MATCH", "客户端版本与服务器不一致，请更新。");
			add(19, "SERVER_ERR_OP_FAILED", "操作失败。");
			add(20, "SERVER_ERR_SRV_STARTING", "服务器正在启动，请稍后再试。");
			add(21, "SERVER_ERR_ACCOUNT_REGISTER_NOT_AVAILABLE", "暂未开放注册。");
			add(22, "SERVER_ERR_CANNOT_USE_MAIL", "不能使用邮箱地址。");
			add(23, "SERVER_ERR_NOT_FOUND_ACCOUNT", "找不到该账号。");
			add(24, "SERVER_ERR_DB", "数据库出错。");
			// Codes 25 to 36 have no row. A lookup through the dictionary indexer with one of them
			// throws KeyNotFoundException.
			add(37, "SERVER_ERR_ACCOUNT_LOGIN_ANOTHER_SERVER", "您的账号已在其他服务器登录。");
		}
	}
}
