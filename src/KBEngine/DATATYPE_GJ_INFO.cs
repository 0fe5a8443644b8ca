/*
 * Reads and writes a GJ_INFO as three uint32 fields, GJType, GJEndtime and GJGetEndtime, in the
 * same order both ways.
 */
namespace KBEngine
{ 
public class DATATYPE_GJ_INFO : DATATYPE_BASE
{ 
	public DATATYPE_GJ_INFO() 
	{ 
	} 

	public GJ_INFO createFromStreamEx(MemoryStream stream)
	{
		GJ_INFO v = new GJ_INFO();

		v.GJType = stream.readUint32();
		v.GJEndtime = stream.readUint32();
		v.GJGetEndtime = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, GJ_INFO v)
	{
		stream.writeUint32(v.GJType);
		stream.writeUint32(v.GJEndtime);
		stream.writeUint32(v.GJGetEndtime);
	} 
} 
} 
