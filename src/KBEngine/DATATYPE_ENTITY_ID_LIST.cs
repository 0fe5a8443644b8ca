/*
 * Reads and writes an ENTITY_ID_LIST as a uint32 count followed by signed int32 values. The
 * elements are written with writeInt32 and read with readInt32, not the unsigned forms.
 */
namespace KBEngine
{ 
public class DATATYPE_ENTITY_ID_LIST : DATATYPE_BASE
{ 
	public DATATYPE_ENTITY_ID_LIST() 
	{ 
	} 

	public ENTITY_ID_LIST createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		ENTITY_ID_LIST datas = new ENTITY_ID_LIST();
		while(size > 0)
		{
			--size;
			datas.Add(stream.readInt32());
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, ENTITY_ID_LIST v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			stream.writeInt32(v[i]);
		}
	} 
} 
} 
