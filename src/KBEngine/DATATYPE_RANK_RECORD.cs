/*
 * Encodes a RANK_RECORD as a Unicode type, a 32-bit rank, a Unicode title and a 32-bit score. The
 * reader expects exactly this sequence, with no field tags.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_RANK_RECORD : DATATYPE_BASE
{ 
	public DATATYPE_RANK_RECORD() 
	{ 
	} 

	public RANK_RECORD createFromStreamEx(MemoryStream stream)
	{
		RANK_RECORD v = new RANK_RECORD();

		v.type = stream.readUnicode();
		v.rank = stream.readUint32();
		v.title = stream.readUnicode();
		v.score = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, RANK_RECORD v)
	{
		stream.writeUnicode(v.type);
		stream.writeUint32(v.rank);
		stream.writeUnicode(v.title);
		stream.writeUint32(v.score);
	} 

	} 

 
} 
