/*
 * Reads and writes an OPEN_PACK_NAME_DATA as five Unicode strings, card1 through card5, in order.
 * There is no leading count, so the reader expects exactly five strings.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_OPEN_PACK_NAME_DATA : DATATYPE_BASE
{ 
	public DATATYPE_OPEN_PACK_NAME_DATA() 
	{ 
	} 

	public OPEN_PACK_NAME_DATA createFromStreamEx(MemoryStream stream)
	{
		OPEN_PACK_NAME_DATA v = new OPEN_PACK_NAME_DATA();

		v.card1 = stream.readUnicode();
		v.card2 = stream.readUnicode();
		v.card3 = stream.readUnicode();
		v.card4 = stream.readUnicode();
		v.card5 = stream.readUnicode();
		return v;
	} 

	public void addToStreamEx(Bundle stream, OPEN_PACK_NAME_DATA v)
	{
		stream.writeUnicode(v.card1);
		stream.writeUnicode(v.card2);
		stream.writeUnicode(v.card3);
		stream.writeUnicode(v.card4);
		stream.writeUnicode(v.card5);
	} 

	} 

 
} 
