/*
 * Encodes an ITEM_INFO as a 64-bit ItemUID, a signed 32-bit ItemType, a 32-bit ItemNum, a one-byte
 * State, then 32-bit EndTime and Property1. createFromStreamEx and addToStreamEx walk the fields
 * in this same order.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_ITEM_INFO : DATATYPE_BASE
{ 
	public DATATYPE_ITEM_INFO() 
	{ 
	} 

	public ITEM_INFO createFromStreamEx(MemoryStream stream)
	{
		ITEM_INFO v = new ITEM_INFO();

		v.ItemUID = stream.readUint64();
		v.ItemType = stream.readInt32();
		v.ItemNum = stream.readUint32();
		v.State = stream.readUint8();
		v.EndTime = stream.readUint32();
		v.Property1 = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, ITEM_INFO v)
	{
		stream.writeUint64(v.ItemUID);
		stream.writeInt32(v.ItemType);
		stream.writeUint32(v.ItemNum);
		stream.writeUint8(v.State);
		stream.writeUint32(v.EndTime);
		stream.writeUint32(v.Property1);
	} 

	} 

 
} 
