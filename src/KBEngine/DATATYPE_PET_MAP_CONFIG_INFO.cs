/*
 * Serializes a PET_MAP_CONFIG_INFO as eighteen Unicode strings in a fixed order, from cityName to
 * enable. Every field travels as text here, including ones whose names read like numbers such as
 * radius, gen_min or spe_prob.
 */
using System.Security.Cryptography; 

namespace KBEngine
{ 
public class DATATYPE_PET_MAP_CONFIG_INFO : DATATYPE_BASE
{ 
	public DATATYPE_PET_MAP_CONFIG_INFO() 
	{ 
	} 

	public PET_MAP_CONFIG_INFO createFromStreamEx(MemoryStream stream)
	{
		PET_MAP_CONFIG_INFO v = new PET_MAP_CONFIG_INFO();

		v.cityName = stream.readUnicode();
		v.position = stream.readUnicode();
		v.location = stream.readUnicode();
		v.radius = stream.readUnicode();
		v.Scycle = stream.readUnicode();
		v.Ecycle = stream.readUnicode();
		v.Stime = stream.readUnicode();
		v.Etime = stream.readUnicode();
		v.frequence = stream.readUnicode();
		v.gen_min = stream.readUnicode();
		v.gen_max = stream.readUnicode();
		v.gen_id = stream.readUnicode();
		v.spe_min = stream.readUnicode();
		v.spe_max = stream.readUnicode();
		v.spe_id = stream.readUnicode();
		v.spe_prob = stream.readUnicode();
		v.spe_prob_list = stream.readUnicode();
		v.enable = stream.readUnicode();
		return v;
	} 

	/// <summary>
	/// The write sequence mirrors the read sequence field for field. There are no tags and no
	/// count, so inserting, removing or reordering one line on only one side shifts every later
	/// field and corrupts the decode.
	/// </summary>
	public void addToStreamEx(Bundle stream, PET_MAP_CONFIG_INFO v)
	{
		stream.writeUnicode(v.cityName);
		stream.writeUnicode(v.position);
		stream.writeUnicode(v.location);
		stream.writeUnicode(v.radius);
		stream.writeUnicode(v.Scycle);
		stream.writeUnicode(v.Ecycle);
		stream.writeUnicode(v.Stime);
		stream.writeUnicode(v.Etime);
		stream.writeUnicode(v.frequence);
		stream.writeUnicode(v.gen_min);
		stream.writeUnicode(v.gen_max);
		stream.writeUnicode(v.gen_id);
		stream.writeUnicode(v.spe_min);
		stream.writeUnicode(v.spe_max);
		stream.writeUnicode(v.spe_id);
		stream.writeUnicode(v.spe_prob);
		stream.writeUnicode(v.spe_prob_list);
		stream.writeUnicode(v.enable);
	} 

	} 

 
} 
