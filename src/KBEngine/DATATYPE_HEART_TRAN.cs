/*
 * Reads and writes a HEART_TRAN as a 64-bit TranUID followed by two Unicode strings, Url then
 * param, in matching order both ways.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_HEART_TRAN : DATATYPE_BASE
{ 
	public DATATYPE_HEART_TRAN() 
	{ 
	} 

	public HEART_TRAN createFromStreamEx(MemoryStream stream)
	{
		HEART_TRAN v = new HEART_TRAN();

		v.TranUID = stream.readUint64();
		v.Url = stream.readUnicode();
		v.param = stream.readUnicode();
		return v;
	} 

	public void addToStreamEx(Bundle stream, HEART_TRAN v)
	{
		stream.writeUint64(v.TranUID);
		stream.writeUnicode(v.Url);
		stream.writeUnicode(v.param);
	} 

	} 

 
} 
