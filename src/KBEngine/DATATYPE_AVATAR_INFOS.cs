/*
 * Serializes an AVATAR_INFOS as a Unicode name, then a one-byte roleType, then the card list. The
 * card list is handed to a held DATATYPE_AVATAR_CARDLIST, so that class decides how the nested
 * list is encoded.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_AVATAR_INFOS : DATATYPE_BASE
{ 
	private DATATYPE_AVATAR_CARDLIST cardList_DataType = new DATATYPE_AVATAR_CARDLIST();

	public DATATYPE_AVATAR_INFOS() 
	{ 
	} 

	public AVATAR_INFOS createFromStreamEx(MemoryStream stream)
	{
		AVATAR_INFOS v = new AVATAR_INFOS();

		v.name = stream.readUnicode();
		v.roleType = stream.readUint8();
		v.cardList = cardList_DataType.createFromStreamEx(stream);
		return v;
	} 

	public void addToStreamEx(Bundle stream, AVATAR_INFOS v)
	{
		stream.writeUnicode(v.name);
		stream.writeUint8(v.roleType);
		cardList_DataType.addToStreamEx(stream, v.cardList);
	} 

	} 

 
} 
