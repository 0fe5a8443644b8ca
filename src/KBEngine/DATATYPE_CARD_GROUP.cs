/*
 * Reads and writes a CARD_GROUP as a uint32 count followed by uint64 values. It has the same byte
 * layout as DATATYPE_AVATAR_CARDLIST.
 */
namespace KBEngine
{ 
public class DATATYPE_CARD_GROUP : DATATYPE_BASE
{ 
	public DATATYPE_CARD_GROUP() 
	{ 
	} 

	public CARD_GROUP createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		CARD_GROUP datas = new CARD_GROUP();
		while(size > 0)
		{
			--size;
			datas.Add(stream.readUint64());
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, CARD_GROUP v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			stream.writeUint64(v[i]);
		}
	} 
} 
} 
