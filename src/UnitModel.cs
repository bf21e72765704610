using System;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// A unit on the match board (or carried inside another unit). Its base stats come from the
	/// UnitVO that ComponentedUnitModel builds from its components; the live values (hp, armor,
	/// move points, status effects, carried units) change during the match and travel to and from
	/// the server as a UnitStateVO.
	/// </summary>
	public class UnitModel : GamePieceModel
	{
		/// <summary>
		/// Left in UnitStateVO.x and y for a unit that is not on the grid, i.e. one carried by a
		/// transport.
		/// </summary>
		private const int OFF_GRID_POSITION = -1;

		private UnitVO vo;

		/// <summary>
		/// Not used by the match rules; kept only so a state read from the server is written back
		/// unchanged.
		/// </summary>
		private int veterancy;

		/// <summary>
		/// For subclasses such as DummyUnitModel, which set their stats themselves.
		/// </summary>
		protected UnitModel()
		{
			statusEffects = new List<UnitStatusEffectModel>();
			loadedUnits = new List<UnitModel>();
		}

		/// <summary>
		/// The unit starts at full health, hp equal to hp_max.
		/// </summary>
		public UnitModel(UnitVO vo) : this()
		{
			this.vo = vo;
			uid = vo.uid;
			id = vo.id;
			unitClass = vo.unit_class;
			chassisType = vo.chassis_type;
			movementType = vo.movement_type;
			movePoints = vo.move_points;
			pointValue = vo.point_value;
			droppedLootId = vo.dropped_loot_id;
			deployCost = vo.deploy_cost;
			hpMax = vo.hp_max;
			hp = vo.hp_max;
			armor = vo.armor;
		}

		public override string name
		{
			get
			{
				// Like the other pieces, the VO name is a localization key.
				return vo == null ? id : Localization.Get(vo.name);
			}
		}

		public int hp { get; private set; }
		public int hpMax { get; protected set; }
		/// <summary>
		/// Changed by armor effects while they last.
		/// </summary>
		public int armor { get; set; }
		/// <summary>
		/// Changed by slow and stun effects while they last.
		/// </summary>
		public int movePoints { get; set; }
		public int pointValue { get; private set; }
		public int deployCost { get; private set; }

		public string unitClass { get; private set; }
		public string chassisType { get; private set; }
		/// <summary>
		/// The movement group used as key in the movement cost table, e.g. "ground_infantry".
		/// </summary>
		public string movementType { get; private set; }
		public string droppedLootId { get; private set; }

		public bool movedThisTurn { get; set; }
		/// <summary>
		/// Set by ComponentedUnitModel when the unit has a "building" slot.
		/// </summary>
		public bool isBuilding { get; set; }
		public bool isVip { get; set; }
		/// <summary>
		/// Saved as UnitStateVO.isSpecialMode. A stealthed enemy is hidden unless something of
		/// the viewer's stands next to it (FogOfWarVision).
		/// </summary>
		public bool isStealthMode { get; private set; }

		public bool isDravavik
		{
			get { return id != null && id.StartsWith(UnitClassId.DRAVAVIK_PREFIX); }
		}

		public bool isChief
		{
			get { return id != null && id.StartsWith(UnitClassId.CHIEF_PREFIX); }
		}

		/// <summary>
		/// A carried unit is skipped when dead units are cleared at the start of a turn.
		/// </summary>
		public bool isInTransport
		{
			get { return IsLoadedIntoUnit(); }
		}

		/// <summary>
		/// The movement type's parts as flags: "ground_infantry" is Ground, "sea_sea" is Sea and
		/// "ground_sea" is Ground | Sea. Parts that name no layer add nothing.
		/// </summary>
		public UnitMovementType movementTypeFlag
		{
			get
			{
				UnitMovementType flag = UnitMovementType.None;
				if (string.IsNullOrEmpty(movementType))
				{
					return flag;
				}
				foreach (string part in movementType.Split('_'))
				{
					switch (part.ToLowerInvariant())
					{
					case "ground":
						flag |= UnitMovementType.Ground;
						break;
					case "air":
						flag |= UnitMovementType.Air;
						break;
					case "sea":
						flag |= UnitMovementType.Sea;
						break;
					}
				}
				return flag;
			}
		}

		public UnitRange activeRange { get; set; }
		public TileModelCollection activePath { get; set; }

		public List<UnitStatusEffectModel> statusEffects { get; private set; }
		/// <summary>
		/// The units this one carries. UnloadComponentModel adds and removes them; a carried unit
		/// has no tile and stays in its owner's units.
		/// </summary>
		public List<UnitModel> loadedUnits { get; private set; }

		public ComponentedUnitModel componentedUnit { get; set; }

		/// <summary>
		/// A unit is alive while it has hp left; damage stops at 0.
		/// </summary>
		public bool IsAlive()
		{
			return hp > 0;
		}

		/// <summary>
		/// Every other owner is an enemy, neutral (null) included; so neutral pieces are enemies
		/// of both players but not of each other.
		/// </summary>
		public bool IsEnemy(PlayerStateModel player)
		{
			return owner != player;
		}

		public bool IsEnemy(UnitModel otherUnit)
		{
			if (otherUnit == null)
			{
				return false;
			}
			return IsEnemy(otherUnit.owner);
		}

		/// <summary>
		/// Lowers hp by the amount, never below 0. A zero or negative amount does nothing, so
		/// damage never heals.
		/// </summary>
		public void ApplyDamage(int damage)
		{
			if (damage <= 0)
			{
				return;
			}
			hp = Math.Max(hp - damage, 0);
		}

		/// <summary>
		/// Raises hp by the size of the amount, up to hpMax. The sign is ignored because heal
		/// effects pass their negative damage value (DamageOverTimeComponentEffectModel). A dead
		/// unit is not brought back.
		/// </summary>
		public void ApplyHeal(int heal)
		{
			if (!IsAlive())
			{
				return;
			}
			hp = Math.Min(hp + Math.Abs(heal), hpMax);
		}

		/// <summary>
		/// Adds the bonus to the damage of every attack component; a buff is taken off again by
		/// the same negative bonus.
		/// </summary>
		public void ModifyAttackDamageBonus(int bonus)
		{
			foreach (AttackComponentModel attack in GetAttackComponents())
			{
				attack.damage += bonus;
			}
		}

		/// <summary>
		/// The unit may stop on an empty tile, on its own tile, or on a friendly transport that
		/// has room for it.
		/// </summary>
		public bool CanEndMovementOnTile(TileModel tile)
		{
			if (tile == null)
			{
				return false;
			}
			if (tile.unit == null || tile.unit == this)
			{
				return true;
			}
			return tile.unit.CanLoadUnit(this);
		}

		/// <summary>
		/// True when this unit has an unload component that takes the other unit's load type and
		/// still has room, and the other unit is not an enemy.
		/// </summary>
		public bool CanLoadUnit(UnitModel unit)
		{
			if (unit == null || unit == this || IsEnemy(unit))
			{
				return false;
			}
			UnloadComponentModel unloadComponent = GetComponent<UnloadComponentModel>();
			LoadComponentModel loadComponent = unit.GetComponent<LoadComponentModel>();
			if (unloadComponent == null || loadComponent == null)
			{
				return false;
			}
			return unloadComponent.CanLoadUnit(loadComponent);
		}

		/// <summary>
		/// Looks for a unit of the same owner that carries this one.
		/// </summary>
		public bool IsLoadedIntoUnit()
		{
			if (owner == null)
			{
				return false;
			}
			foreach (UnitModel unit in owner.units)
			{
				if (unit != this && unit.loadedUnits.Contains(this))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Empty when the unit was not built from components.
		/// </summary>
		public List<ComponentModel> GetComponents()
		{
			if (componentedUnit == null)
			{
				return new List<ComponentModel>();
			}
			return componentedUnit.GetComponents();
		}

		/// <summary>
		/// The first component of type T, in slot order, whose id matches when an id is given;
		/// null when there is none.
		/// </summary>
		public T GetComponent<T>(string componentId = null) where T : ComponentModel
		{
			foreach (ComponentModel component in GetComponents())
			{
				T typedComponent = component as T;
				if (typedComponent != null && (componentId == null || typedComponent.id == componentId))
				{
					return typedComponent;
				}
			}
			return null;
		}

		public virtual List<AttackComponentModel> GetAttackComponents()
		{
			if (componentedUnit == null)
			{
				return new List<AttackComponentModel>();
			}
			return componentedUnit.GetAttackComponents();
		}

		public List<AuraComponentModel> GetAuraComponents()
		{
			if (componentedUnit == null)
			{
				return new List<AuraComponentModel>();
			}
			return componentedUnit.GetAuraComponents();
		}

		/// <summary>
		/// Null when the unit has no attack component with that id.
		/// </summary>
		public AttackComponentModel GetAttackComponentById(string componentId)
		{
			return GetAttackComponents().Find(attack => attack.id == componentId);
		}

		/// <summary>
		/// Null when the unit has no affect component with that id.
		/// </summary>
		public AffectComponentModel GetAffectComponentById(string componentId)
		{
			if (componentedUnit == null)
			{
				return null;
			}
			return componentedUnit.GetAffectComponents().Find(affect => affect.id == componentId);
		}

		public bool CanAnyAttackComponentMoveAndAttack()
		{
			return GetAttackComponents().Exists(attack => attack.canMoveAndAct);
		}

		/// <summary>
		/// The defending side of the combat table is keyed by chassis type.
		/// </summary>
		public virtual string GetDefenseType()
		{
			return chassisType;
		}

		/// <summary>
		/// Restores what the saved state holds: hp, flags, status effects and component states.
		/// The identity, tile and owner are set by UnitModelFactory, which also rebuilds the
		/// carried units. Base stats stay as built from the unit data, and status effects are not
		/// applied again here.
		/// </summary>
		public void FromStateVO(UnitStateVO state)
		{
			hp = state.hp;
			veterancy = state.veterancy;
			isStealthMode = state.isSpecialMode;
			isVip = state.isVip;

			statusEffects.Clear();
			if (state.statusEffects != null)
			{
				foreach (UnitStatusEffectVO effectVO in state.statusEffects)
				{
					statusEffects.Add(new UnitStatusEffectModel(effectVO));
				}
			}

			if (componentedUnit != null && state.componentStates != null)
			{
				foreach (ComponentState componentState in state.componentStates)
				{
					componentedUnit.SetComponentStateData(componentState);
				}
			}
		}

		/// <summary>
		/// A unit off the grid (carried) is saved at -1,-1; the carried units are saved inside
		/// their transport's state with the same owner index.
		/// </summary>
		public UnitStateVO ToStateVO(int ownerIndex)
		{
			UnitStateVO state = new UnitStateVO()
			{
				uid = this.uid,
				id = this.id,
				skin = componentedUnit == null ? null : componentedUnit.selectedSkinId,
				x = currentTile == null ? OFF_GRID_POSITION : currentTile.position.x,
				y = currentTile == null ? OFF_GRID_POSITION : currentTile.position.y,
				owner = ownerIndex,
				hp = this.hp,
				veterancy = this.veterancy,
				isSpecialMode = isStealthMode,
				isVip = this.isVip
			};

			foreach (UnitModel loadedUnit in loadedUnits)
			{
				state.loadedUnits.Add(loadedUnit.ToStateVO(ownerIndex));
			}
			foreach (UnitStatusEffectModel statusEffect in statusEffects)
			{
				state.statusEffects.Add(statusEffect.ToVO());
			}
			if (componentedUnit != null)
			{
				state.componentStates = componentedUnit.GenerateComponentStateVOs();
			}
			return state;
		}

		public override string ToString()
		{
			return string.Format("[Unit: id={0}, uid={1}, hp={2}/{3}]", id, uid, hp, hpMax);
		}
	}
}
