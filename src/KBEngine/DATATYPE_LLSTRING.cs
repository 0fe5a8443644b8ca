/*
 * Serializes LLSTRING, a list of string lists, as two levels of count-prefixed arrays. The outer
 * class only forwards to DATATYPE_LLSTRING_ChildArray. That class writes the outer count and hands
 * each inner list to DATATYPE__LLSTRING_ArrayType_ChildArray, which writes its own count and then
 * each string.
 */
using System; 
using System.Collections.Generic; 
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_LLSTRING : DATATYPE_BASE
{ 
	private DATATYPE_LLSTRING_ChildArray itemType = new DATATYPE_LLSTRING_ChildArray();
	public DATATYPE_LLSTRING() 
	{ 
	} 

	public LLSTRING createFromStreamEx(MemoryStream stream)
	{
		return itemType.createFromStreamEx(stream);
	} 

	public void addToStreamEx(Bundle stream, LLSTRING v)
	{
		itemType.addToStreamEx(stream, v);
	} 
		public class DATATYPE_LLSTRING_ChildArray : DATATYPE_BASE
	{
	
		private DATATYPE__LLSTRING_ArrayType_ChildArray itemType = new DATATYPE__LLSTRING_ArrayType_ChildArray();
		public DATATYPE_LLSTRING_ChildArray() 
		{ 
		} 

		public LLSTRING createFromStreamEx(MemoryStream stream)
		{
			uint size = stream.readUint32();
			LLSTRING datas = new LLSTRING();
			while(size > 0)
			{
				--size;
				datas.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		} 

		public void addToStreamEx(Bundle stream, LLSTRING v)
		{
			// For example, [["a"], []] is written as outer count 2, then inner count 1 and "a",
			// then inner count 0.
			stream.writeUint32((uint)v.Count);
			for(int i=0; i<v.Count; ++i)
			{
				itemType.addToStreamEx(stream, v[i]);
			}
		} 
	
		public class DATATYPE__LLSTRING_ArrayType_ChildArray : DATATYPE_BASE
		{
		
			public DATATYPE__LLSTRING_ArrayType_ChildArray() 
			{ 
			} 

			public List<string> createFromStreamEx(MemoryStream stream)
			{
				uint size = stream.readUint32();
				List<string> datas = new List<string>();
				while(size > 0)
				{
					--size;
					// Inner items use readString rather than readUnicode, unlike the other string
					// fields in these types. The writer must use writeString to match.
					datas.Add(stream.readString());
				}
				return datas;
			} 

			public void addToStreamEx(Bundle stream, List<string> v)
			{
				stream.writeUint32((uint)v.Count);
				for(int i=0; i<v.Count; ++i)
				{
					stream.writeString(v[i]);
				}
			} 
		} 
	} 
	} 

 
} 
