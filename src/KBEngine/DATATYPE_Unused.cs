/*
 * Declares fifteen empty data-type classes, each deriving from DATATYPE_BASE without adding any
 * member.
 */
namespace KBEngine
{
	// Registered by EntityDef; no method or property of the client carries these types.
	public class DATATYPE_CARD_GROUP_IN : DATATYPE_BASE { }
	/// <summary>
	/// None of these declares a createFromStreamEx or addToStreamEx of its own. Whatever behaviour
	/// they have comes from DATATYPE_BASE, and giving one a real layout means adding both methods,
	/// as the other DATATYPE_ classes do.
	/// </summary>
	public class DATATYPE_ENTITY_LIST : DATATYPE_BASE { }
	public class DATATYPE_STEAL_LIST : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_75 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_76 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_77 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_78 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_79 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_80 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_91 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_95 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_98 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_102 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_103 : DATATYPE_BASE { }
	public class DATATYPE_AnonymousArray_104 : DATATYPE_BASE { }
}
