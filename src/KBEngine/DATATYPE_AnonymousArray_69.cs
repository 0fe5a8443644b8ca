/*
 * Reads and writes a list of RANK_RECORD as a 32-bit count followed by each record, handled by one
 * reused DATATYPE_RANK_RECORD. The reader decodes exactly count records, and a count of 0 returns
 * an empty list.
 */
using System; 
using System.Collections.Generic; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_AnonymousArray_69 : DATATYPE_BASE
{ 
	private DATATYPE_RANK_RECORD itemType = new DATATYPE_RANK_RECORD();

	public DATATYPE_AnonymousArray_69() 
	{ 
	} 

	public System.Collections.Generic.List<RANK_RECORD > createFromStreamEx(MemoryStream stream) 
	{ 
		uint size = stream.readUint32();
		 			System.Collections.Generic.List<RANK_RECORD > datas = new System.Collections.Generic.List<RANK_RECORD > (); 

		while(size > 0)
		{
			--size;
			datas.Add(itemType.createFromStreamEx(stream));
		}
		return datas;
	} 

	public void addToStreamEx(Bundle stream, System.Collections.Generic.List<RANK_RECORD > v) 
	{ 
		stream.writeUint32((uint)v.Count);
		for(int i=0; i<v.Count; ++i)
		{
			itemType.addToStreamEx(stream, v[i]);
		}
	} 
	} 

 
} 
