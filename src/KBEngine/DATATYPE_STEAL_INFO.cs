/*
 * Serializes a STEAL_INFO as an unsigned 32-bit LandID, a signed 32-bit ItemType and an unsigned
 * 32-bit StealValue. ItemType is signed here, as it is in the item and award types.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_STEAL_INFO : DATATYPE_BASE
{ 
	public DATATYPE_STEAL_INFO() 
	{ 
	} 

	public STEAL_INFO createFromStreamEx(MemoryStream stream)
	{
		STEAL_INFO v = new STEAL_INFO();

		v.LandID = stream.readUint32();
		v.ItemType = stream.readInt32();
		v.StealValue = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, STEAL_INFO v)
	{
		stream.writeUint32(v.LandID);
		stream.writeInt32(v.ItemType);
		stream.writeUint32(v.StealValue);
	} 

	} 

 
} 
