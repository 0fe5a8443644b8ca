/*
 * Encodes a PET_MAP_INFO as Unicode cityName and position, a 32-bit radius, a 64-bit
 * refreshEndTime, then PetXYZList. The list goes through the nested array type, which writes a
 * 32-bit count and then each PET_MAP_XYZ through a held DATATYPE_PET_MAP_XYZ.
 */
using System; 
using System.Collections.Generic; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_PET_MAP_INFO : DATATYPE_BASE
{ 
	private DATATYPE__PET_MAP_INFO_PetXYZList_ArrayType_ChildArray PetXYZList_DataType = new DATATYPE__PET_MAP_INFO_PetXYZList_ArrayType_ChildArray();

	public DATATYPE_PET_MAP_INFO() 
	{ 
	} 

	public PET_MAP_INFO createFromStreamEx(MemoryStream stream)
	{
		PET_MAP_INFO v = new PET_MAP_INFO();

		v.cityName = stream.readUnicode();
		v.position = stream.readUnicode();
		v.radius = stream.readUint32();
		v.refreshEndTime = stream.readUint64();
		// The list comes after all fixed-size and string fields, so its count is read only once
		// those have been consumed.
		v.PetXYZList = PetXYZList_DataType.createFromStreamEx(stream);
		return v;
	} 

	public void addToStreamEx(Bundle stream, PET_MAP_INFO v)
	{
		stream.writeUnicode(v.cityName);
		stream.writeUnicode(v.position);
		stream.writeUint32(v.radius);
		stream.writeUint64(v.refreshEndTime);
		PetXYZList_DataType.addToStreamEx(stream, v.PetXYZList);
	} 

	/// <summary>
	/// Nested codec for PetXYZList. Each item holds two 32-bit fields, so a list of 3 entries takes
	/// 4 + 3 × 8 = 28 bytes, and a count of 0 gives an empty list.
	/// </summary>
	public class DATATYPE__PET_MAP_INFO_PetXYZList_ArrayType_ChildArray : DATATYPE_BASE
	{
	
		private DATATYPE_PET_MAP_XYZ itemType = new DATATYPE_PET_MAP_XYZ();
		public DATATYPE__PET_MAP_INFO_PetXYZList_ArrayType_ChildArray() 
		{ 
		} 

		public List<PET_MAP_XYZ> createFromStreamEx(MemoryStream stream)
		{
			uint size = stream.readUint32();
			List<PET_MAP_XYZ> datas = new List<PET_MAP_XYZ>();
			while(size > 0)
			{
				--size;
				datas.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		} 

		public void addToStreamEx(Bundle stream, List<PET_MAP_XYZ> v)
		{
			stream.writeUint32((uint)v.Count);
			for(int i=0; i<v.Count; ++i)
			{
				itemType.addToStreamEx(stream, v[i]);
			}
		} 
	} 
	} 

 
} 
