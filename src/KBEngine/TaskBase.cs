/*
 * Client-side handler for an entity's "Task" component. It turns server calls into typed arguments
 * and passes them to abstract callbacks for task lists, single task info, finished tasks and
 * awards. createFromStream lets the base read the component first, then builds the base and cell
 * entity calls from the component property id and the owner id. Descriptors come from the "Task"
 * module in EntityDef.
 */
using System;
using System.Collections.Generic;

namespace KBEngine
{
public abstract class TaskBase : KBEngine.EntityComponent
{
	public EntityBaseEntityCall_TaskBase baseEntityCall = null;
	public EntityCellEntityCall_TaskBase cellEntityCall = null;
	protected TaskBase() : base()
	{
	}

	public override void createFromStream(KBEngine.MemoryStream stream)
	{
		base.createFromStream(stream);
		baseEntityCall = new EntityBaseEntityCall_TaskBase(this.entityComponentPropertyID, this.ownerID);
		cellEntityCall = new EntityCellEntityCall_TaskBase(this.entityComponentPropertyID, this.ownerID);
	}

	public abstract void onFinishTask(KBEngine.TASK_INFO  arg1);
	public abstract void onTaskAward(System.String  arg1, System.UInt32  arg2, System.UInt32  arg3, System.Collections.Generic.List<KBEngine.AWARD_INFO>  arg4);
	public abstract void onTaskInfo(KBEngine.TASK_INFO  arg1);
	public abstract void onTaskList(System.Collections.Generic.List<KBEngine.TASK_INFO>  arg1);

	public override void onRemoteMethodCall(ushort methodUtype, KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["Task"];
		Method m = module.idmethods[methodUtype];

		// Each case reads its arguments in declared order and calls the callback only after every
		// one is read. An unknown id reads nothing.
		switch (m.methodUtype)
		{
			case 173:
				KBEngine.TASK_INFO  arg1 = ((DATATYPE_TASK_INFO)m.args[0]).createFromStreamEx(stream);
				onFinishTask(arg1);
				break;
			case 174:
				System.String  arg2 = stream.readUnicode();
				System.UInt32  arg3 = stream.readUint32();
				System.UInt32  arg4 = stream.readUint32();
				// The award list is the fourth argument, after a string and two 32-bit values, so
				// its decoder is m.args[3].
				System.Collections.Generic.List<KBEngine.AWARD_INFO>  arg5 = ((DATATYPE_AnonymousArray_100)m.args[3]).createFromStreamEx(stream);
				onTaskAward(arg2, arg3, arg4, arg5);
				break;
			case 172:
				KBEngine.TASK_INFO  arg6 = ((DATATYPE_TASK_INFO)m.args[0]).createFromStreamEx(stream);
				onTaskInfo(arg6);
				break;
			case 171:
				System.Collections.Generic.List<KBEngine.TASK_INFO>  arg7 = ((DATATYPE_AnonymousArray_99)m.args[0]).createFromStreamEx(stream);
				onTaskList(arg7);
				break;
			default:
				break;
		}
	}

	public override void onUpdatePropertys(ushort propUtype, KBEngine.MemoryStream stream, int maxCount)
	{
		ScriptModule module = EntityDef.moduledefs["Task"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		// The loop runs at most maxCount times and stops early when the stream is empty. The
		// header pair is read only when no propUtype was passed in.
		while(stream.length() > 0 && maxCount-- != 0)
		{
			UInt16 _t_utype = 0;
			UInt16 _t_propUtype = propUtype;

			if(_t_propUtype == 0)
			{
				if(module.usePropertyDescrAlias)
				{
					_t_utype = stream.readUint8();
					_t_propUtype = stream.readUint8();
				}
				else
				{
					_t_utype = stream.readUint16();
					_t_propUtype = stream.readUint16();
				}
			}

			Property prop = null;
			prop = pdatas[_t_propUtype];
		}
	}

	public override void callPropertysSetMethods()
	{
		ScriptModule module = EntityDef.moduledefs["Task"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

	}
}
}
