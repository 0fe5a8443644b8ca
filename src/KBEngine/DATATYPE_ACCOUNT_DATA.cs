/*
 * Converts an ACCOUNT_DATA record to and from the stream. createFromStreamEx reads a unicode name,
 * three single-byte fields, one uint32 and seven uint64 fields in a fixed order. addToStreamEx
 * writes the same fields in the same order and widths, so any change must be made to both methods.
 */
namespace KBEngine
{ 
public class DATATYPE_ACCOUNT_DATA : DATATYPE_BASE
{ 
	public DATATYPE_ACCOUNT_DATA() 
	{ 
	} 

	public ACCOUNT_DATA createFromStreamEx(MemoryStream stream)
	{
		ACCOUNT_DATA v = new ACCOUNT_DATA();

		// If one field differs in order or width between reader and writer, every field after it
		// is read from the wrong bytes.
		v.name = stream.readUnicode();
		v.gender = stream.readUint8();
		v.Icon = stream.readUint32();
		v.FirstLogin = stream.readUint8();
		v.FirstRecharge = stream.readUint8();
		v.money = stream.readUint64();
		v.skin = stream.readUint64();
		v.diamond = stream.readUint64();
		v.eglod = stream.readUint64();
		v.kglod = stream.readUint64();
		v.JiDang = stream.readUint64();
		v.ATM = stream.readUint64();
		return v;
	} 

	public void addToStreamEx(Bundle stream, ACCOUNT_DATA v)
	{
		stream.writeUnicode(v.name);
		stream.writeUint8(v.gender);
		stream.writeUint32(v.Icon);
		stream.writeUint8(v.FirstLogin);
		stream.writeUint8(v.FirstRecharge);
		stream.writeUint64(v.money);
		stream.writeUint64(v.skin);
		stream.writeUint64(v.diamond);
		stream.writeUint64(v.eglod);
		stream.writeUint64(v.kglod);
		stream.writeUint64(v.JiDang);
		stream.writeUint64(v.ATM);
	} 
} 
} 
