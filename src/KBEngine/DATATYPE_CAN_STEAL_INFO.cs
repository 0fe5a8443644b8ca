/*
 * Serializes a CAN_STEAL_INFO as a 64-bit DBID followed by a one-byte CanSteal, read back in the
 * identical order.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_CAN_STEAL_INFO : DATATYPE_BASE
{ 
	public DATATYPE_CAN_STEAL_INFO() 
	{ 
	} 

	public CAN_STEAL_INFO createFromStreamEx(MemoryStream stream)
	{
		CAN_STEAL_INFO v = new CAN_STEAL_INFO();

		v.DBID = stream.readUint64();
		v.CanSteal = stream.readUint8();
		return v;
	} 

	public void addToStreamEx(Bundle stream, CAN_STEAL_INFO v)
	{
		stream.writeUint64(v.DBID);
		stream.writeUint8(v.CanSteal);
	} 

	} 

 
} 
