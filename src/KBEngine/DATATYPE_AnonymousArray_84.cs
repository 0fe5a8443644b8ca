/*
 * Reads and writes a list of FRIEND_INFO2 as a uint32 count and then the elements, each handled by
 * itemType. The code is identical to DATATYPE_AnonymousArray_83, so both produce the same bytes.
 */
namespace KBEngine
{ 
public class DATATYPE_AnonymousArray_84 : DATATYPE_BASE
{ 
	/// <summary>
	/// Element serializer for FRIEND_INFO2, reused for every item.
	/// </summary>
	private DATATYPE_FRIEND_INFO2 itemType = new DATATYPE_FRIEND_INFO2();

	public DATATYPE_AnonymousArray_84() 
	{ 
	} 

	public System.Collections.Generic.List<FRIEND_INFO2> createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		System.Collections.Generic.List<FRIEND_INFO2> datas = new System.Collections.Generic.List<FRIEND_INFO2>();
		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, System.Collections.Generic.List<FRIEND_INFO2> v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
} 
} 
