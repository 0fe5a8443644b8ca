/*
 * Decodes server-to-client calls and property updates for the "Pet" entity component, then hands
 * each decoded call to an abstract handler that a subclass implements. createFromStream must run
 * first so that the base and cell call objects exist. onRemoteMethodCall looks up the method by id
 * in the "Pet" module definition, reads its arguments from the stream in declared order and
 * dispatches the call. onUpdatePropertys walks the same module's property table, reading a header
 * for each entry when no single property type is given.
 */
using System;
using System.Collections.Generic;

namespace KBEngine
{
	public abstract class PetBase : EntityComponent
	{ 
		/// <summary>
		/// Stays null until createFromStream builds it, and cellEntityCall below does the same.
		/// </summary>
		public EntityBaseEntityCall_PetBase baseEntityCall = null;
		public EntityCellEntityCall_PetBase cellEntityCall = null;
		
		protected PetBase()
		{
		}
	
		public override void createFromStream(MemoryStream stream) 
		{									
			base.createFromStream(stream);

			// Built after base.createFromStream so that both calls take the property id and owner
			// id as they stand after that call.
			baseEntityCall = new EntityBaseEntityCall_PetBase(entityComponentPropertyID, ownerID);
			cellEntityCall = new EntityCellEntityCall_PetBase(entityComponentPropertyID, ownerID);
		}

		public override void onRemoteMethodCall(UInt16 methodUtype, MemoryStream stream)
		{
		 	ScriptModule module = EntityDef.moduledefs["Pet"];
		    // Indexing throws KeyNotFoundException if the id is not defined in the module.
		    Method method = module.idmethods[methodUtype];
			switch(method.methodUtype)
			{  
	    		// Each case reads its arguments in the order the method declares them. Composite
	    		// types are decoded by the method's own argument descriptors, picked by argument
	    		// position, and primitives are read straight from the stream. Reading in any other
	    		// order would shift every later value.
	    		case 150:
						PET_INFO arg0 = ((DATATYPE_PET_INFO)method.args[0]).createFromStreamEx(stream);					
						onAddPet(arg0);
					break;
				case 148:
						ulong arg8 = (System.UInt64)stream.readUint64();
						List<PET_INFO> arg9 = ((DATATYPE_AnonymousArray_93)method.args[1]).createFromStreamEx(stream);					
						onAllPetInfo(arg8, arg9);
					break;
				case 153:
						uint arg10 = (System.UInt32)stream.readUint32();
						uint arg11 = (System.UInt32)stream.readUint32();
						onAward(arg10, arg11);
					break;
				case 152:
						string arg12 = stream.readUnicode();
						uint arg13 = (System.UInt32)stream.readUint32();
						uint arg14 = (System.UInt32)stream.readUint32();
						uint arg15 = (System.UInt32)stream.readUint32();
						onCatchPet(arg12, arg13, arg14, arg15);
					break;
				case 151:
						ulong arg16 = (System.UInt64)stream.readUint64();
						onDelPet(arg16);
					break;
				case 154:
						string arg17 = stream.readUnicode();
						uint arg18 = (System.UInt32)stream.readUint32();
						onPetCompound(arg17, arg18);
					break;
				case 149:
						PET_INFO arg19 = ((DATATYPE_PET_INFO)method.args[0]).createFromStreamEx(stream);					
						onPetHarvest(arg19);
					break;
				case 146:
						List<PET_MAP_INFO> arg20 = ((DATATYPE_AnonymousArray_92)method.args[0]).createFromStreamEx(stream);					
						onPetMapInfo(arg20);
					break;
				case 147:
						PET_SELF_INFO arg21 = ((DATATYPE_PET_SELF_INFO)method.args[0]).createFromStreamEx(stream);					
						onPetSelfInfo(arg21);
					break;
				// Unknown ids are ignored, and their argument bytes are left unread.
				default:
	    			break;
       		};
		} 

		public override void onUpdatePropertys(UInt16 propUtype, MemoryStream stream, Int32 maxCount)
		{
		 	ScriptModule module = EntityDef.moduledefs["Pet"];
            Dictionary<UInt16, Property> bfdict = module.idpropertys;

			// A maxCount that starts negative never reaches zero here, so only the stream length
			// ends the loop.
			while ((stream.length() > 0) && (maxCount-- != 0))
			{
			    UInt16 _t_childsflags = 0;
			    UInt16 t_utype = propUtype;

			    // A propUtype of 0 means each entry carries its own header: child flags, then
			    // property id. Each is one byte when the module uses description aliases,
			    // otherwise two bytes.
			    if(t_utype == 0)
			    {
			    	if(module.usePropertyDescrAlias)
			    	{
			    		_t_childsflags = (UInt16)stream.readUint8();
			    		t_utype = (UInt16)stream.readUint8();
					}
					else
					{
			    		_t_childsflags = (UInt16)stream.readUint16();
			    		t_utype = (UInt16)stream.readUint16();
					}
				}
			   	

				Property prop = null;
				// Throws if the id has no entry in the property table.
				prop = bfdict[t_utype];
			   	
				continue;
			};
			
		 	
		}
		
		public override void callPropertysSetMethods()
		{
		 	ScriptModule module = EntityDef.moduledefs["Pet"];
            Dictionary<UInt16, Property> pdatas = module.idpropertys;
		}

		/*
			远程调用接口
			养殖座位上多出 一条新记录
		*/
		public abstract void onAddPet(PET_INFO arg1);

		/*
			远程调用接口
			获得了全部的宠物信息
		*/
		public abstract void onAllPetInfo(ulong arg1, System.Collections.Generic.List<PET_INFO> arg2);

		/*
			远程调用接口
			获得了领取奖励
		*/
		public abstract void onAward(uint arg1, uint arg2);

		/*
			远程调用接口
			获得了新宠物，剩余次数为负数表示不能捏了捏！
		*/
		public abstract void onCatchPet(string arg1, uint arg2, uint arg3, uint arg4);

		/*
			远程调用接口
			删除了现有的一个记录
		*/
		public abstract void onDelPet(ulong arg1);

		/*
			远程调用接口
			获得了合成的结果
		*/
		public abstract void onPetCompound(string arg1, uint arg2);

		/*
			远程调用接口
			通知某个宠物收果子 ，先添加后删除
		*/
		public abstract void onPetHarvest(PET_INFO arg1);

		/*
			远程调用接口
			返回全部宠物，开通的，没开通的，开通但死亡的，不需要记录每个信息，客户点击养殖场得时候才给客户发
		*/
		public abstract void onPetMapInfo(System.Collections.Generic.List<PET_MAP_INFO> arg1);

		/*
			远程调用接口
			获得了玩家个人的状态
		*/
		public abstract void onPetSelfInfo(PET_SELF_INFO arg1);
	}
}
