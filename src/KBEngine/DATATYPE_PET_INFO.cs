/*
 * Reads and writes a PET_INFO as a 64-bit UUID, a 32-bit PetType and a 64-bit Endtime, using the
 * same field order in both methods.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_PET_INFO : DATATYPE_BASE
{ 
	public DATATYPE_PET_INFO() 
	{ 
	} 

	public PET_INFO createFromStreamEx(MemoryStream stream)
	{
		PET_INFO v = new PET_INFO();

		v.UUID = stream.readUint64();
		v.PetType = stream.readUint32();
		v.Endtime = stream.readUint64();
		return v;
	} 

	public void addToStreamEx(Bundle stream, PET_INFO v)
	{
		stream.writeUint64(v.UUID);
		stream.writeUint32(v.PetType);
		stream.writeUint64(v.Endtime);
	} 

	} 

 
} 
