/*
 * Reads and writes an AVATAR_CARDLIST as a uint32 element count followed by that many uint64
 * values. A count of zero gives an empty list.
 */
namespace KBEngine
{ 
public class DATATYPE_AVATAR_CARDLIST : DATATYPE_BASE
{ 
	public DATATYPE_AVATAR_CARDLIST() 
	{ 
	} 

	public AVATAR_CARDLIST createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		AVATAR_CARDLIST datas = new AVATAR_CARDLIST();
		while(size > 0)
		{
			--size;
			datas.Add(stream.readUint64());
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, AVATAR_CARDLIST v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			stream.writeUint64(v[i]);
		}
	} 
} 
} 
