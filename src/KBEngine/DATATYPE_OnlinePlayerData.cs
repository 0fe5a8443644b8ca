/*
 * Encodes OnlinePlayerData as a 32-bit count followed by that many entity calls, using
 * readEntitycall and writeEntitycall. A zero count produces an empty collection.
 */
using System; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_OnlinePlayerData : DATATYPE_BASE
{ 
	public DATATYPE_OnlinePlayerData() 
	{ 
	} 

	public OnlinePlayerData createFromStreamEx(MemoryStream stream)
	{
		uint size = stream.readUint32();
		OnlinePlayerData datas = new OnlinePlayerData();
		while(size > 0)
		{
			--size;
			datas.Add(stream.readEntitycall());
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, OnlinePlayerData v)
	{
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			stream.writeEntitycall(v[i]);
		}
	} 

	} 

 
} 
