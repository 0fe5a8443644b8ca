/*
 * Reads and writes a list of FRIEND_INFO as a uint32 count followed by the elements. The
 * per-element layout is delegated to itemType, so this class only frames the count.
 */
namespace KBEngine
{ 
public class DATATYPE_AnonymousArray_82 : DATATYPE_BASE
{ 
	/// <summary>
	/// Element serializer shared by every item, in both reading and writing.
	/// </summary>
	private DATATYPE_FRIEND_INFO itemType = new DATATYPE_FRIEND_INFO();

	public DATATYPE_AnonymousArray_82() 
	{ 
	} 

	public System.Collections.Generic.List<FRIEND_INFO> createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		System.Collections.Generic.List<FRIEND_INFO> datas = new System.Collections.Generic.List<FRIEND_INFO>();
		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, System.Collections.Generic.List<FRIEND_INFO> v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
} 
} 
