/*
 * Converts a LAND_INFO to and from the stream as eight uint32 fields, two single bytes and a
 * trailing unicode string. Reader and writer use the same field order.
 */
namespace KBEngine
{ 
public class DATATYPE_LAND_INFO : DATATYPE_BASE
{ 
	public DATATYPE_LAND_INFO() 
	{ 
	} 

	public LAND_INFO createFromStreamEx(MemoryStream stream)
	{
		LAND_INFO v = new LAND_INFO();

		v.ID = stream.readUint32();
		v.LandType = stream.readUint32();
		v.ItemType = stream.readUint32();
		v.UseNum = stream.readUint32();
		// stage and State are single bytes placed between uint32 fields. Changing either width
		// means changing the writer and LAND_INFO too.
		v.stage = stream.readUint8();
		v.EndTime = stream.readUint32();
		v.surpHarvest = stream.readUint32();
		v.Harvest = stream.readUint32();
		v.State = stream.readUint8();
		v.StealList = stream.readUnicode();
		return v;
	} 

	public void addToStreamEx(Bundle stream, LAND_INFO v)
	{
		stream.writeUint32(v.ID);
		stream.writeUint32(v.LandType);
		stream.writeUint32(v.ItemType);
		stream.writeUint32(v.UseNum);
		stream.writeUint8(v.stage);
		stream.writeUint32(v.EndTime);
		stream.writeUint32(v.surpHarvest);
		stream.writeUint32(v.Harvest);
		stream.writeUint8(v.State);
		stream.writeUnicode(v.StealList);
	} 
} 
} 
