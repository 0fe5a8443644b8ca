/*
 * Reads and writes an AWARD_INFO as a signed 32-bit ItemType, then an unsigned 32-bit ItemNum, in
 * the same order in both directions.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_AWARD_INFO : DATATYPE_BASE
{ 
	public DATATYPE_AWARD_INFO() 
	{ 
	} 

	public AWARD_INFO createFromStreamEx(MemoryStream stream)
	{
		AWARD_INFO v = new AWARD_INFO();

		v.ItemType = stream.readInt32();
		v.ItemNum = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, AWARD_INFO v)
	{
		stream.writeInt32(v.ItemType);
		stream.writeUint32(v.ItemNum);
	} 

	} 

 
} 
