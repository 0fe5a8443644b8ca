/*
 * Mirrors a server-defined "BattleField" entity on the client. It creates and drops entity call
 * handles as the base and cell parts appear or go, and decodes incoming property updates.
 * onUpdatePropertys reads id pairs from a stream until it is empty, looks each id up in the
 * "BattleField" module definitions, writes direction or position, and fires the matching change
 * callback. callPropertysSetMethods replays those callbacks using the values already held.
 */
namespace KBEngine
{
using System; 
using System.Collections.Generic;
using UnityEngine;
 	
public abstract class BattleFieldBase : Entity
{
	/// <summary>
	/// Set by onGetBase and returned by getBaseEntityCall; it stays null until onGetBase runs.
	/// </summary>
	public EntityBaseEntityCall_BattleFieldBase baseEntityCall = null;
	/// <summary>
	/// Set by onGetCell and cleared by onLoseCell, so getCellEntityCall returns null whenever no
	/// cell part exists.
	/// </summary>
	public EntityCellEntityCall_BattleFieldBase cellEntityCall = null;

	public BattleFieldBase()
	{
	}
	
	public override void onGetBase()
	{
		baseEntityCall = new EntityBaseEntityCall_BattleFieldBase(id, className);
	}
	
	public override void onGetCell()
	{
		cellEntityCall = new EntityCellEntityCall_BattleFieldBase(id, className);
	}
	
	public override void onLoseCell()
	{
		cellEntityCall = null;
	}
	
	public override EntityCall getBaseEntityCall()
	{
		return baseEntityCall;
	}
	
	public override EntityCall getCellEntityCall()
	{
		return cellEntityCall;
	}
	
	public override void attachComponents()
	{ 
	} 

	public override void detachComponents()
	{ 
	}
	
	
	public override void onRemoteMethodCall(MemoryStream stream)
	{ 
		ScriptModule sm = EntityDef.moduledefs["BattleField"];
		
		UInt16 methodUtype = 0;
		UInt16 componentPropertyUType = 0;
		
		// In alias mode each id takes one byte, otherwise two; the reader must use the width the
		// sender used, or every later field in the stream is misaligned.
		if(sm.useMethodDescrAlias)
		{
			componentPropertyUType = stream.readUint8();
			methodUtype = stream.readUint8();
		}
		else
		{
			componentPropertyUType = stream.readUint16();
			methodUtype = stream.readUint16();
		}

		Method method = null;
		// A component id of 0 means the method belongs to the entity itself rather than to a
		// component.
		if(componentPropertyUType == 0)
		{
			method = sm.idmethods[methodUtype];
		}
		else
		{
			Property pComponentPropertyDescription = sm.idpropertys[componentPropertyUType]; 
			return;
		}
	} 
	
	public override void onUpdatePropertys(MemoryStream stream)
	{ 
		ScriptModule sm = EntityDef.moduledefs["BattleField"];
		Dictionary<UInt16, Property> pdatas = sm.idpropertys;

		// Each pass consumes one id pair plus its value, so the loop ends once the whole stream
		// has been read.
		while(stream.length() > 0)
		{
			UInt16 componentPropertyUType = 0;
			UInt16 properUtype = 0;
			
			if(sm.usePropertyDescrAlias)
			{
				componentPropertyUType = stream.readUint8();
				properUtype = stream.readUint8();
			}
			else
			{
				componentPropertyUType = stream.readUint16();
				properUtype = stream.readUint16();
			}

			Property prop = null;
			if(componentPropertyUType == 0)
			{
				prop = pdatas[properUtype];
			}
			else
			{
				Property pComponentPropertyDescription = pdatas[componentPropertyUType];
				return;
			}

			switch(prop.properUtype)
			{ 
				case 40001://UTYPE_direction
						// 玩家的方向
				{
					Vector3 oldVal = direction;
					direction = stream.readVector3();

					// Base properties fire the callback once the entity is inited, cell properties
					// only while it is in the world; a cell position arriving before entering the
					// world updates the field silently.
					if(prop.isBase())
					{
						if(inited)
							onDirectionChanged(oldVal);
					}
					else
					{
						if(inWorld)
							onDirectionChanged(oldVal);
					}

					break;
				} 
				case 40000://UTYPE_position
						// entity的位置
				{
					Vector3 oldVal = position;
					position = stream.readVector3();

					if(prop.isBase())
					{
						if(inited)
							onPositionChanged(oldVal);
					}
					else
					{
						if(inWorld)
							onPositionChanged(oldVal);
					}

					break;
				} 
				case 40002://UTYPE_ID
				{
					// The value is read and dropped only to move the stream past it.
					stream.readUint32();
					break;
				} 
				default:
					break;
			};
		}
	} 
	
	public override void callPropertysSetMethods() 
	{
		ScriptModule sm = EntityDef.moduledefs["BattleField"];
		Dictionary<UInt16, Property> pdatas = sm.idpropertys;
		
		// Captured from the current field, so the old value passed to the callback equals the
		// present direction.
		Vector3 oldval_direction_7_112545398532 = direction;
		Property prop_direction_7_112545398532 = pdatas[2];
		if(prop_direction_7_112545398532.isBase())
		{
			if(inited && !inWorld)
				onDirectionChanged(oldval_direction_7_112545398532);
		}
		else
		{
			if(inWorld)
			{
				// Owner-only cell properties fire their callback only for the player's own entity.
				if(!prop_direction_7_112545398532.isOwnerOnly() || isPlayer())
					onDirectionChanged(oldval_direction_7_112545398532);
			}
		}

		Vector3 oldval_position_7_112545398531 = position;
		Property prop_position_7_112545398531 = pdatas[1];
		if(prop_position_7_112545398531.isBase())
		{
			if(inited && !inWorld)
				onPositionChanged(oldval_position_7_112545398531);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_position_7_112545398531.isOwnerOnly() || isPlayer())
					onPositionChanged(oldval_position_7_112545398531);
			}
		}
	}
}
}
