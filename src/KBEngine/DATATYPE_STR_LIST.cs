/*
 * Encodes STR_LIST as a 32-bit count followed by that many Unicode strings. Reading stops after
 * exactly count strings, and a zero count gives an empty list.
 */
using System; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_STR_LIST : DATATYPE_BASE
{ 
	public DATATYPE_STR_LIST() 
	{ 
	} 

	public STR_LIST createFromStreamEx(MemoryStream stream)
	{
		uint size = stream.readUint32();
		STR_LIST datas = new STR_LIST();
		while(size > 0)
		{
			--size;
			datas.Add(stream.readUnicode());
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, STR_LIST v)
	{
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			stream.writeUnicode(v[i]);
		}
	} 

	} 

 
} 
