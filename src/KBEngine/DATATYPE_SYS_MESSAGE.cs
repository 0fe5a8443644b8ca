/*
 * Reads and writes a SYS_MESSAGE as 64-bit MesaageUUID and time, a 32-bit MessageID, a 64-bit
 * Endtime, then ArgList as one Unicode string, in the same order both ways.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_SYS_MESSAGE : DATATYPE_BASE
{ 
	public DATATYPE_SYS_MESSAGE() 
	{ 
	} 

	public SYS_MESSAGE createFromStreamEx(MemoryStream stream)
	{
		SYS_MESSAGE v = new SYS_MESSAGE();

		v.MesaageUUID = stream.readUint64();
		v.time = stream.readUint64();
		v.MessageID = stream.readUint32();
		v.Endtime = stream.readUint64();
		v.ArgList = stream.readUnicode();
		return v;
	} 

	public void addToStreamEx(Bundle stream, SYS_MESSAGE v)
	{
		stream.writeUint64(v.MesaageUUID);
		stream.writeUint64(v.time);
		stream.writeUint32(v.MessageID);
		stream.writeUint64(v.Endtime);
		stream.writeUnicode(v.ArgList);
	} 

	} 

 
} 
