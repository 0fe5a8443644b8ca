/*
 * Reads and writes a PET_MAP_XYZ as two unsigned 32-bit values, PetType then PetNum. The pet map
 * list codecs use it as their element type.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_PET_MAP_XYZ : DATATYPE_BASE
{ 
	public DATATYPE_PET_MAP_XYZ() 
	{ 
	} 

	public PET_MAP_XYZ createFromStreamEx(MemoryStream stream)
	{
		PET_MAP_XYZ v = new PET_MAP_XYZ();

		v.PetType = stream.readUint32();
		v.PetNum = stream.readUint32();
		return v;
	} 

	public void addToStreamEx(Bundle stream, PET_MAP_XYZ v)
	{
		stream.writeUint32(v.PetType);
		stream.writeUint32(v.PetNum);
	} 

	} 

 
} 
