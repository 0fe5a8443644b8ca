/*
 * Reads and writes a RANK_INFO as a Unicode uid, a 32-bit rank, a Unicode playerName and a 32-bit
 * score, in a fixed order.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_RANK_INFO : DATATYPE_BASE
{ 
	public DATATYPE_RANK_INFO() 
	{ 
	} 

	public RANK_INFO createFromStreamEx(MemoryStream stream)
	{
		RANK_INFO v = new RANK_INFO();

		v.uid = stream.readUnicode();
		v.rank = stream.readUint32();
		v.playerName = stream.readUnicode();
		v.score = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, RANK_INFO v)
	{
		stream.writeUnicode(v.uid);
		stream.writeUint32(v.rank);
		stream.writeUnicode(v.playerName);
		stream.writeUint32(v.score);
	} 

	} 

 
} 
