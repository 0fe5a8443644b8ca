/*
 * Reads and writes an ACCEPT_INFO as two unsigned 64-bit values, DBID then YaoEndTime. Both
 * methods use the same order, so a written record reads back unchanged.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_ACCEPT_INFO : DATATYPE_BASE
{ 
	public DATATYPE_ACCEPT_INFO() 
	{ 
	} 

	public ACCEPT_INFO createFromStreamEx(MemoryStream stream)
	{
		ACCEPT_INFO v = new ACCEPT_INFO();

		v.DBID = stream.readUint64();
		v.YaoEndTime = stream.readUint64();
		return v;
	} 

	public void addToStreamEx(Bundle stream, ACCEPT_INFO v)
	{
		stream.writeUint64(v.DBID);
		stream.writeUint64(v.YaoEndTime);
	} 

	} 

 
} 
