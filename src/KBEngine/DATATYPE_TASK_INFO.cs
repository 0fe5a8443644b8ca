/*
 * Serializes a TASK_INFO as three unsigned 32-bit values, TaskType, FinishNum and CanAward,
 * followed by a 64-bit Endtime. Reading and writing use the same fixed order.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_TASK_INFO : DATATYPE_BASE
{ 
	public DATATYPE_TASK_INFO() 
	{ 
	} 

	public TASK_INFO createFromStreamEx(MemoryStream stream)
	{
		TASK_INFO v = new TASK_INFO();

		v.TaskType = stream.readUint32();
		v.FinishNum = stream.readUint32();
		v.CanAward = stream.readUint32();
		v.Endtime = stream.readUint64();
		return v;
	} 

	public void addToStreamEx(Bundle stream, TASK_INFO v)
	{
		stream.writeUint32(v.TaskType);
		stream.writeUint32(v.FinishNum);
		stream.writeUint32(v.CanAward);
		stream.writeUint64(v.Endtime);
	} 

	} 

 
} 
