/*
 * Serializes an OPEN_PACK_DATA as five unsigned 64-bit values, card1 through card5, in that order.
 * The reader expects exactly five values, 40 bytes, with no count prefix.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_OPEN_PACK_DATA : DATATYPE_BASE
{ 
	public DATATYPE_OPEN_PACK_DATA() 
	{ 
	} 

	public OPEN_PACK_DATA createFromStreamEx(MemoryStream stream)
	{
		OPEN_PACK_DATA v = new OPEN_PACK_DATA();

		v.card1 = stream.readUint64();
		v.card2 = stream.readUint64();
		v.card3 = stream.readUint64();
		v.card4 = stream.readUint64();
		v.card5 = stream.readUint64();
		return v;
	} 

	public void addToStreamEx(Bundle stream, OPEN_PACK_DATA v)
	{
		stream.writeUint64(v.card1);
		stream.writeUint64(v.card2);
		stream.writeUint64(v.card3);
		stream.writeUint64(v.card4);
		stream.writeUint64(v.card5);
	} 

	} 

 
} 
