/*
 * Converts a FRIEND_INFO to and from the stream in a fixed sequence: uid, online, DBID, Name,
 * Icon, gender, CanSteal, Accept, CanStroke. uid and Name are Unicode strings, DBID is 64-bit,
 * Icon is 32-bit, and online plus the last four fields are single bytes. The reader and writer
 * must stay in step.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_FRIEND_INFO : DATATYPE_BASE
{ 
	public DATATYPE_FRIEND_INFO() 
	{ 
	} 

	public FRIEND_INFO createFromStreamEx(MemoryStream stream)
	{
		FRIEND_INFO v = new FRIEND_INFO();

		v.uid = stream.readUnicode();
		v.online = stream.readUint8();
		v.DBID = stream.readUint64();
		v.Name = stream.readUnicode();
		v.Icon = stream.readUint32();
		v.gender = stream.readUint8();
		v.CanSteal = stream.readUint8();
		v.Accept = stream.readUint8();
		v.CanStroke = stream.readUint8();
		return v;
	} 

	public void addToStreamEx(Bundle stream, FRIEND_INFO v)
	{
		stream.writeUnicode(v.uid);
		stream.writeUint8(v.online);
		stream.writeUint64(v.DBID);
		stream.writeUnicode(v.Name);
		stream.writeUint32(v.Icon);
		stream.writeUint8(v.gender);
		stream.writeUint8(v.CanSteal);
		stream.writeUint8(v.Accept);
		stream.writeUint8(v.CanStroke);
	} 

	} 

 
} 
