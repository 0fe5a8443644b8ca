/*
 * Serializes a FRIEND_INFO2 as a 64-bit DBID, a Unicode Name, a 32-bit Icon, a one-byte gender and
 * a 32-bit MessageType. The same order is used when reading and when writing.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_FRIEND_INFO2 : DATATYPE_BASE
{ 
	public DATATYPE_FRIEND_INFO2() 
	{ 
	} 

	public FRIEND_INFO2 createFromStreamEx(MemoryStream stream)
	{
		FRIEND_INFO2 v = new FRIEND_INFO2();

		v.DBID = stream.readUint64();
		v.Name = stream.readUnicode();
		v.Icon = stream.readUint32();
		v.gender = stream.readUint8();
		v.MessageType = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, FRIEND_INFO2 v)
	{
		stream.writeUint64(v.DBID);
		stream.writeUnicode(v.Name);
		stream.writeUint32(v.Icon);
		stream.writeUint8(v.gender);
		stream.writeUint32(v.MessageType);
	} 

	} 

 
} 
