/*
 * Encodes an AVATAR_INFOS_LIST as a 32-bit element count, then each entry encoded by one shared
 * DATATYPE_AVATAR_INFOS. The read loop counts size down to zero, so a count of 0 yields an empty
 * list.
 */
using System; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_AVATAR_INFOS_LIST : DATATYPE_BASE
{ 
	private DATATYPE_AVATAR_INFOS itemType = new DATATYPE_AVATAR_INFOS();
	public DATATYPE_AVATAR_INFOS_LIST() 
	{ 
	} 

	public AVATAR_INFOS_LIST createFromStreamEx(MemoryStream stream)
	{
		uint size = stream.readUint32();
		AVATAR_INFOS_LIST datas = new AVATAR_INFOS_LIST();
		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, AVATAR_INFOS_LIST v)
	{
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
	} 

 
} 
