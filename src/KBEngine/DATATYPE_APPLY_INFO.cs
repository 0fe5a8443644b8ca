/*
 * Converts an APPLY_INFO to and from the stream as a 64-bit DBID followed by a one-byte IsYao,
 * read and written in that order.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_APPLY_INFO : DATATYPE_BASE
{ 
	public DATATYPE_APPLY_INFO() 
	{ 
	} 

	public APPLY_INFO createFromStreamEx(MemoryStream stream)
	{
		APPLY_INFO v = new APPLY_INFO();

		v.DBID = stream.readUint64();
		v.IsYao = stream.readUint8();
		return v;
	} 

	public void addToStreamEx(Bundle stream, APPLY_INFO v)
	{
		stream.writeUint64(v.DBID);
		stream.writeUint8(v.IsYao);
	} 

	} 

 
} 
