/*
 * Serializes a LAND_LIST as a uint32 count followed by each LAND_INFO. The elements are read and
 * written through the shared itemType serializer.
 */
namespace KBEngine
{ 
public class DATATYPE_LAND_LIST : DATATYPE_BASE
{ 
	/// <summary>
	/// The DATATYPE_LAND_INFO instance used for every element.
	/// </summary>
	private DATATYPE_LAND_INFO itemType = new DATATYPE_LAND_INFO();

	public DATATYPE_LAND_LIST() 
	{ 
	} 

	public LAND_LIST createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		LAND_LIST datas = new LAND_LIST();
		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, LAND_LIST v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
} 
} 
