/*
 * Serializes a list of AWARD_INFO as a uint32 count followed by each element. On read the loop
 * runs exactly count times, so a count of 0 returns an empty list.
 */
namespace KBEngine
{ 
public class DATATYPE_AnonymousArray_100 : DATATYPE_BASE
{ 
	/// <summary>
	/// A single element serializer, reused for every item in both directions.
	/// </summary>
	private DATATYPE_AWARD_INFO itemType = new DATATYPE_AWARD_INFO();

	public DATATYPE_AnonymousArray_100() 
	{ 
	} 

	public System.Collections.Generic.List<AWARD_INFO> createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		System.Collections.Generic.List<AWARD_INFO> datas = new System.Collections.Generic.List<AWARD_INFO>();
		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, System.Collections.Generic.List<AWARD_INFO> v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
} 
} 
