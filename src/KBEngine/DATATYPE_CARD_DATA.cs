/*
 * Encodes a CARD_DATA whose only field, value, is a list of unsigned 64-bit numbers. The outer
 * class delegates that field to the nested array type, which writes a 32-bit count and then each
 * number.
 */
using System; 
using System.Collections.Generic; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_CARD_DATA : DATATYPE_BASE
{ 
	private DATATYPE__CARD_DATA_value_ArrayType_ChildArray value_DataType = new DATATYPE__CARD_DATA_value_ArrayType_ChildArray();

	public DATATYPE_CARD_DATA() 
	{ 
	} 

	public CARD_DATA createFromStreamEx(MemoryStream stream)
	{
		CARD_DATA v = new CARD_DATA();

		v.value = value_DataType.createFromStreamEx(stream);
		return v;
	} 

	public void addToStreamEx(Bundle stream, CARD_DATA v)
	{
		value_DataType.addToStreamEx(stream, v.value);
	} 

	/// <summary>
	/// Nested codec for the value list: a count prefix, then one readUint64 or writeUint64 per
	/// element. A zero count gives an empty list; for example, [5, 9] is written as count 2, then
	/// 5, then 9.
	/// </summary>
	public class DATATYPE__CARD_DATA_value_ArrayType_ChildArray : DATATYPE_BASE
	{
	
		public DATATYPE__CARD_DATA_value_ArrayType_ChildArray() 
		{ 
		} 

		public List<ulong> createFromStreamEx(MemoryStream stream)
		{
			uint size = stream.readUint32();
			List<ulong> datas = new List<ulong>();
			while(size > 0)
			{
				--size;
				datas.Add(stream.readUint64());
			}
			return datas;
		} 

		public void addToStreamEx(Bundle stream, List<ulong> v)
		{
			// The count is written first and then one writeUint64 per element, so a list of 3
			// values takes 4 + 3 × 8 = 28 bytes.
			stream.writeUint32((uint)v.Count);
			for(int i=0; i<v.Count; ++i)
			{
				stream.writeUint64(v[i]);
			}
		} 
	} 
	} 

 
} 
