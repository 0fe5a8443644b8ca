/*
 * Reads and writes a list of SYS_MESSAGE as a uint32 count and then the elements. For a list of
 * two messages, the count 2 is written and then itemType writes each message in turn.
 */
namespace KBEngine
{ 
public class DATATYPE_AnonymousArray_87 : DATATYPE_BASE
{ 
	/// <summary>
	/// Element serializer, reused for each SYS_MESSAGE.
	/// </summary>
	private DATATYPE_SYS_MESSAGE itemType = new DATATYPE_SYS_MESSAGE();

	public DATATYPE_AnonymousArray_87() 
	{ 
	} 

	public System.Collections.Generic.List<SYS_MESSAGE> createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		System.Collections.Generic.List<SYS_MESSAGE> datas = new System.Collections.Generic.List<SYS_MESSAGE>();
		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, System.Collections.Generic.List<SYS_MESSAGE> v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
} 
} 
