/*
 * Gives the Friends component its client side. onRemoteMethodCall decodes each server call,
 * covering friend lists, applications, messages, system messages, steal checks and YaoShu events.
 * It reads the arguments in the order the method declares them and hands them to abstract handlers
 * that a subclass implements. createFromStream must finish the base read before it creates the
 * entity calls, because those take the ids that the base read leaves. onUpdatePropertys and
 * callPropertysSetMethods have no Friends properties to apply: the first only walks entry headers,
 * and the second only fetches the table.
 */
namespace KBEngine
{
  using System; 
  using System.Collections.Generic;
  using System.IO;
  using UnityEngine; 

  public abstract class  FriendsBase : KBEngine.EntityComponent
  {
    public KBEngine.EntityBaseEntityCall_FriendsBase baseEntityCall = null;
    public KBEngine.EntityCellEntityCall_FriendsBase cellEntityCall = null;

    public abstract void onAcceptYaoShu(string arg1); 
    public abstract void onAddFriend(string arg1, FRIEND_INFO arg2); 
    public abstract void onAddFriendMessage(FRIEND_INFO2 arg1); 
    public abstract void onAllSysMessage(string arg1, System.Collections.Generic.List<SYS_MESSAGE> arg2); 
    public abstract void onApplyYaoShu(string arg1); 
    public abstract void onCheckCanSteal(System.Collections.Generic.List<CAN_STEAL_INFO> arg1, UInt64 arg2); 
    public abstract void onCheckMessageCanSteal(byte arg1, UInt64 arg2); 
    public abstract void onDelFriend(string arg1, UInt64 arg2); 
    public abstract void onDelFriendApply(UInt64 arg1); 
    public abstract void onDelFriendMessage(UInt64 arg1); 
    public abstract void onFriendApplyList(System.Collections.Generic.List<FRIEND_INFO2> arg1, UInt64 arg2); 
    public abstract void onFriendList(System.Collections.Generic.List<FRIEND_INFO> arg1, byte arg2); 
    public abstract void onFriendMessageList(System.Collections.Generic.List<FRIEND_INFO2> arg1, byte arg2); 
    public abstract void onMessageAward(string arg1, UInt64 arg2); 
    public abstract void onNoReadFriendNum(UInt32 arg1); 
    public abstract void onOpenFriendList(string arg1); 
    public abstract void onReadMessage(UInt32 arg1, UInt32 arg2, UInt32 arg3); 
    public abstract void onSteal(string arg1, System.Collections.Generic.List<STEAL_INFO> arg2); 
    public abstract void onSysMessage(SYS_MESSAGE arg1); 
    public abstract void onYaoShu(string arg1); 
    public abstract void onYaoShuStatus(System.Collections.Generic.List<APPLY_INFO> arg1, System.Collections.Generic.List<ACCEPT_INFO> arg2, UInt64 arg3); 

    protected FriendsBase()
    {
    }

    public override void createFromStream(MemoryStream stream)
    {
      // Sets entityComponentPropertyID and ownerID as far as the next two lines rely on them, so
      // this call has to come first.
      base.createFromStream(stream);

      baseEntityCall = new KBEngine.EntityBaseEntityCall_FriendsBase(entityComponentPropertyID, ownerID);
      cellEntityCall = new KBEngine.EntityCellEntityCall_FriendsBase(entityComponentPropertyID, ownerID);

    }

    public override void onRemoteMethodCall(UInt16 methodUtype, MemoryStream stream)
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Friends"];
      // The switch uses the methodUtype stored on the looked-up Method. An unknown incoming id
      // throws KeyNotFoundException here before any case is reached.
      Method m = module.idmethods[methodUtype];

      switch(m.methodUtype)
      {
        // Case labels are Friends method ids. Each case must read exactly the argument types, in
        // exactly the order, the server wrote them, or every later read in the message is
        // misaligned.
        case 130:	
			{
				string arg1 = stream.readUnicode();
				onAcceptYaoShu(arg1);
				break;
			}
        case 120:	
			{
				string arg1 = stream.readUnicode();
				// The struct argument is the second parameter, so its decoder comes from
				// m.args[1]. The string read before it has already advanced the stream.
				FRIEND_INFO arg2 = ((DATATYPE_FRIEND_INFO)m.args[1]).createFromStreamEx(stream);
				onAddFriend(arg1, arg2);
				break;
			}
        case 125:	
			{
				// Here the struct is the first parameter, so the decoder is taken from index 0 of
				// m.args.
				FRIEND_INFO2 arg1 = ((DATATYPE_FRIEND_INFO2)m.args[0]).createFromStreamEx(stream);
				onAddFriendMessage(arg1);
				break;
			}
        case 132:	
			{
				string arg1 = stream.readUnicode();
				System.Collections.Generic.List<SYS_MESSAGE> arg2 = ((DATATYPE_AnonymousArray_87)m.args[1]).createFromStreamEx(stream);
				onAllSysMessage(arg1, arg2);
				break;
			}
        case 129:	
			{
				string arg1 = stream.readUnicode();
				onApplyYaoShu(arg1);
				break;
			}
        case 136:	
			{
				// The list of CAN_STEAL_INFO is decoded first by its array type. The trailing
				// uint64 is then read from whatever bytes remain after the list.
				System.Collections.Generic.List<CAN_STEAL_INFO> arg1 = ((DATATYPE_AnonymousArray_89)m.args[0]).createFromStreamEx(stream);
				UInt64 arg2 = stream.readUint64();
				onCheckCanSteal(arg1, arg2);
				break;
			}
        case 137:	
			{
				byte arg1 = stream.readUint8();
				UInt64 arg2 = stream.readUint64();
				onCheckMessageCanSteal(arg1, arg2);
				break;
			}
        case 121:	
			{
				string arg1 = stream.readUnicode();
				UInt64 arg2 = stream.readUint64();
				onDelFriend(arg1, arg2);
				break;
			}
        case 123:	
			{
				UInt64 arg1 = stream.readUint64();
				onDelFriendApply(arg1);
				break;
			}
        case 126:	
			{
				UInt64 arg1 = stream.readUint64();
				onDelFriendMessage(arg1);
				break;
			}
        case 122:	
			{
				// Applications and messages both arrive as FRIEND_INFO2 lists. They use different
				// array decoders (indices 83 and 84) and are followed by different trailers: a
				// uint64 here and a byte in case 124.
				System.Collections.Generic.List<FRIEND_INFO2> arg1 = ((DATATYPE_AnonymousArray_83)m.args[0]).createFromStreamEx(stream);
				UInt64 arg2 = stream.readUint64();
				onFriendApplyList(arg1, arg2);
				break;
			}
        case 119:	
			{
				System.Collections.Generic.List<FRIEND_INFO> arg1 = ((DATATYPE_AnonymousArray_82)m.args[0]).createFromStreamEx(stream);
				byte arg2 = stream.readUint8();
				onFriendList(arg1, arg2);
				break;
			}
        case 124:	
			{
				System.Collections.Generic.List<FRIEND_INFO2> arg1 = ((DATATYPE_AnonymousArray_84)m.args[0]).createFromStreamEx(stream);
				byte arg2 = stream.readUint8();
				onFriendMessageList(arg1, arg2);
				break;
			}
        case 139:	
			{
				string arg1 = stream.readUnicode();
				UInt64 arg2 = stream.readUint64();
				onMessageAward(arg1, arg2);
				break;
			}
        case 127:	
			{
				UInt32 arg1 = stream.readUint32();
				onNoReadFriendNum(arg1);
				break;
			}
        case 138:	
			{
				string arg1 = stream.readUnicode();
				onOpenFriendList(arg1);
				break;
			}
        case 134:	
			{
				UInt32 arg1 = stream.readUint32();
				UInt32 arg2 = stream.readUint32();
				// Three uint32 values are read back to back, 12 bytes in all, and passed on in the
				// same order.
				UInt32 arg3 = stream.readUint32();
				onReadMessage(arg1, arg2, arg3);
				break;
			}
        case 135:	
			{
				string arg1 = stream.readUnicode();
				// The string comes first, then the STEAL_INFO list, decoded by the array type at
				// m.args[1].
				System.Collections.Generic.List<STEAL_INFO> arg2 = ((DATATYPE_AnonymousArray_88)m.args[1]).createFromStreamEx(stream);
				onSteal(arg1, arg2);
				break;
			}
        case 133:	
			{
				SYS_MESSAGE arg1 = ((DATATYPE_SYS_MESSAGE)m.args[0]).createFromStreamEx(stream);
				onSysMessage(arg1);
				break;
			}
        case 131:	
			{
				string arg1 = stream.readUnicode();
				onYaoShu(arg1);
				break;
			}
        case 128:	
			{
				// Two lists are read one after the other, the APPLY_INFO list and then the
				// ACCEPT_INFO list, with the uint64 last. Each decoder starts where the previous
				// one stopped.
				System.Collections.Generic.List<APPLY_INFO> arg1 = ((DATATYPE_AnonymousArray_85)m.args[0]).createFromStreamEx(stream);
				System.Collections.Generic.List<ACCEPT_INFO> arg2 = ((DATATYPE_AnonymousArray_86)m.args[1]).createFromStreamEx(stream);
				UInt64 arg3 = stream.readUint64();
				onYaoShuStatus(arg1, arg2, arg3);
				break;
			}
        // A Friends id that has no case here is ignored. Its argument bytes are left unread in the
        // stream.
        default:
          break;
      }
    }

    public override void onUpdatePropertys(UInt16 propUtype, MemoryStream stream, int maxCount)
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Friends"];
      Dictionary<UInt16, KBEngine.Property> pdatas = module.idpropertys;

      // Runs while bytes remain and maxCount has not counted down to 0. For example, a maxCount of
      // 2 allows at most two entries, while -1 allows any number.
      while(stream.length() > 0 && maxCount-- != 0)
      {
        UInt16 _t_ = 0;
        UInt16 _t__ = propUtype;
        // Only when propUtype is 0 are the two header ids read from the stream. They are 1 byte
        // each with property aliases and 2 bytes each without.
        if(_t__ == 0)
        {
          if(module.usePropertyDescrAlias)
          {
            _t_ = (UInt16)stream.readUint8();
            _t__ = (UInt16)stream.readUint8();
          }
          else
          {
            _t_ = stream.readUint16();
            _t__ = stream.readUint16();
          }
        }
        
        Property prop = null;
        switch(_t__)
        {
          default:
            // Every id goes to default. There the id is looked up in pdatas, which throws
            // KeyNotFoundException if it is absent, and the loop continues to the next entry.
            prop = pdatas[_t__];
            continue;
        }
      }
    }

    public override void callPropertysSetMethods()
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Friends"];
      Dictionary<UInt16, KBEngine.Property> pdatas = module.idpropertys;

    }
  }
}
