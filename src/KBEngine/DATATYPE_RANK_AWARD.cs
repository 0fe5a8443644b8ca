/*
 * Serializes a RANK_AWARD as two Unicode strings, Type then award, in the same order when reading
 * and when writing.
 */
using System; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_RANK_AWARD : DATATYPE_BASE
{ 
	public DATATYPE_RANK_AWARD() 
	{ 
	} 

	public RANK_AWARD createFromStreamEx(MemoryStream stream)
	{
		RANK_AWARD v = new RANK_AWARD();

		v.Type = stream.readUnicode();
		v.award = stream.readUnicode();
		return v;
	} 

	public void addToStreamEx(Bundle stream, RANK_AWARD v)
	{
		stream.writeUnicode(v.Type);
		stream.writeUnicode(v.award);
	} 

	} 

 
} 
