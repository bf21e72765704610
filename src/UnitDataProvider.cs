/*
 * Loads unit rows and, in Verify, builds lookups from them. It groups rows by unit class and
 * creates one model per unit id through the injected factory. It splits those models into
 * buildings, isDravavik units and army units (everything that is not a building), and maps skin
 * keys to a model and visual id. Until Verify runs, the class lookup is null and the model
 * dictionaries are empty.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class UnitDataProvider : AbstractVersionedKeyedGameDataProvider<ComponentedUnitVO>, IUnitDataProvider
	{
		private Dictionary<string, List<ComponentedUnitVO>> unitsPerClassLookup = null;

		public Dictionary<string, ComponentedUnitModel> allUnitModels { get; private set; }
		public Dictionary<string, ComponentedUnitModel> allSensos { get; private set; }
		public Dictionary<string, ComponentedUnitModel> allBuildings { get; private set; }
		public Dictionary<string, ComponentedUnitModel> allArmyUnits { get; private set; }
		public Dictionary<string, KeyValuePair<ComponentedUnitModel, string>> skinVisualLookup { get; private set; }

		[Inject]
		public IComponentedUnitFactory unitFactory { get; set; }

		[Inject]
		public IGameDataProvider<UnitSortingVO> unitSorting { get; set; }

		public UnitDataProvider()
		{
			allUnitModels = new Dictionary<string, ComponentedUnitModel>();
			allSensos = new Dictionary<string, ComponentedUnitModel>();
			allBuildings = new Dictionary<string, ComponentedUnitModel>();
			allArmyUnits = new Dictionary<string, ComponentedUnitModel>();
			skinVisualLookup = new Dictionary<string, KeyValuePair<ComponentedUnitModel, string>>();
		}

		protected override string GetDataId()
		{
			return "unit";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}

		public override void Verify()
		{
			base.Verify();
			UpdateCaches();
		}

		public List<ComponentedUnitVO> GetUnitVOListForClass(string unitClass)
		{
			// Throws a NullReferenceException if Verify has not run yet, because the lookup is
			// still null.
			if (!unitsPerClassLookup.TryGetValue(unitClass, out var vos))
			{
				return new List<ComponentedUnitVO>();
			}
			return vos;
		}

		public ComponentedUnitVO GetUnitVOForClassAndLevel(string unitClass, int level)
		{
			if (!unitsPerClassLookup.TryGetValue(unitClass, out var vos))
			{
				Logger.Error(string.Format("Could not find UnitVO for {0}.{1}", unitClass, level));
				return null;
			}
			// Level is used directly as a list index in data order. A class with three rows
			// accepts levels 0 to 2, and level 3 throws ArgumentOutOfRangeException.
			return vos[level];
		}

		private void UpdateCaches()
		{
			// Cache units per class for easy access later on
			unitsPerClassLookup = GetListData().GroupBy(u => u.unit_class).ToDictionary(g => g.Key, g => g.ToList());

			// allBuildings and allSensos are not cleared here because they are replaced outright
			// further down.
			allUnitModels.Clear();
			allArmyUnits.Clear();
			skinVisualLookup.Clear();

			// Create all unit models
			foreach (ComponentedUnitVO unitVo in GetKeyedData().Values)
			{
				ComponentedUnitModel unit = unitFactory.CreateComponentedUnit(unitVo.id, -1);
				allUnitModels.Add(unitVo.id, unit);
			}

			allBuildings = allUnitModels.Values.Where(m => m.unitModel.isBuilding).ToDictionary(
				m => m.id, m => m);
			allSensos = allUnitModels.Values.Where(m => m.unitModel.isDravavik).ToDictionary(
				m => m.id, m => m);

			// Populate army units
			foreach (KeyValuePair<string, ComponentedUnitModel> pair in allUnitModels)
			{
				// Units flagged isDravavik that are not buildings also count as army units.
				if (!allBuildings.ContainsKey(pair.Key))
				{
					allArmyUnits.Add(pair.Key, pair.Value);
					foreach (KeyValuePair<string, string> visulaMapping in pair.Value.vo.visual_ids)
					{
						// The first army unit enumerated that claims a skin key keeps it; later
						// claims are ignored.
						if (skinVisualLookup.ContainsKey(visulaMapping.Key))
						{
							// We already have visual mapping info for this skin, skip it
							continue;
						}
						skinVisualLookup[visulaMapping.Key] =
							new KeyValuePair<ComponentedUnitModel, string>(pair.Value, visulaMapping.Value);
					}
				}
			}
		}
	}
}
