/*
 * Serializes a FARM_INFO field by field: ID and ItemType as 32-bit values, stage as one byte, then
 * stageSurplusTime, stageEndTime and eatEndtime as 32-bit values, and StrokeList as a Unicode
 * string. Reading and writing use this same sequence, so a field change must be made in both
 * methods.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_FARM_INFO : DATATYPE_BASE
{ 
	public DATATYPE_FARM_INFO() 
	{ 
	} 

	public FARM_INFO createFromStreamEx(MemoryStream stream)
	{
		FARM_INFO v = new FARM_INFO();

		v.ID = stream.readUint32();
		v.ItemType = stream.readUint32();
		v.stage = stream.readUint8();
		v.stageSurplusTime = stream.readUint32();
		v.stageEndTime = stream.readUint32();
		v.eatEndtime = stream.readUint32();
		v.StrokeList = stream.readUnicode();
		return v;
	} 

	public void addToStreamEx(Bundle stream, FARM_INFO v)
	{
		stream.writeUint32(v.ID);
		stream.writeUint32(v.ItemType);
		stream.writeUint8(v.stage);
		stream.writeUint32(v.stageSurplusTime);
		stream.writeUint32(v.stageEndTime);
		stream.writeUint32(v.eatEndtime);
		stream.writeUnicode(v.StrokeList);
	} 

	} 

 
} 
