/*
 * Serializes a list of UInt64 as a uint32 count followed by each value as a uint64.
 * EntityBaseEntityCall_FriendsBase.reqCheckCanSteal looks this type up under id 81 to write its
 * list argument.
 */
namespace KBEngine
{ 
public class DATATYPE_AnonymousArray_81 : DATATYPE_BASE
{ 
	public DATATYPE_AnonymousArray_81() 
	{ 
	} 

	public System.Collections.Generic.List<System.UInt64> createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		System.Collections.Generic.List<System.UInt64> datas = new System.Collections.Generic.List<System.UInt64>();
		while(size > 0)
		{
			--size;
			datas.Add(stream.readUint64());
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, System.Collections.Generic.List<System.UInt64> v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			stream.writeUint64(v[i]);
		}
	} 
} 
} 
