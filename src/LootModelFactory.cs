/*
 * Creates loot pieces on the match grid and looks them up by uid. Every creation path ends in the
 * LootVO overload, which links the loot and its tile both ways; the state overload then applies
 * saved values with FromStateVO. Init must be called with the match before any creation, because
 * the grid, the loot list and the uid counter all live on matchState.
 */
using System.Collections.Generic;
using strange.extensions.injector;
using strange.extensions.injector.api;

namespace RalveZa {

    public interface ILootModelFactory {
        void Init(MatchStateModel match);
        void CleanUp();
        LootModel GetModel(int uid);
        LootModel CreateLootModel(string lootId, int x, int y, int modelUid);
        LootModel CreateLootModel(LootVO lootVo, int x, int y, int modelUid);
        LootModel CreateLootModel(LootStateVO lootState);
    }

    /// <summary>
    /// Stands alone rather than deriving from GamePieceModelFactory, and records each created
    /// model in modelMap so GetModel can find it.
    /// </summary>
    public class LootModelFactory : ILootModelFactory {

        [Inject]
        public IVersionedKeyedGameDataProvider<LootVO> lootData {get;set;}

        protected readonly Dictionary<int, LootModel> modelMap;
        protected MatchStateModel matchState;

        public LootModelFactory() {
            modelMap = new Dictionary<int, LootModel>();
        }

        public LootModel CreateLootModel(string lootId, int x, int y, int modelUid) {
            // Looks the data up through the provider's indexer. The uid always comes from the
            // caller, because no overload here advances nextLootUid.
            return CreateLootModel(lootData[lootId], x, y, modelUid);
        }

        public LootModel CreateLootModel(LootVO lootVo, int x, int y, int modelUid) {
            LootModel model = new LootModel(lootVo);
            model.uid = modelUid;

            TileModel tile = matchState.match.map.grid.GetTileAt(x, y);
            model.currentTile = tile;
            model.currentTile.loot = model;

            // Loot is recorded in the match state list and in modelMap.
            matchState.loot.Add(model);
            modelMap[modelUid] = model;
            return model;
        }

        public LootModel CreateLootModel(LootStateVO lootState) {
            LootModel lootModel = CreateLootModel(lootState.id, lootState.x, lootState.y, lootState.uid);
            lootModel.FromStateVO(lootState);

            return lootModel;
        }

        /// <summary>
        /// The counter lives on matchState as nextLootUid, not in this factory.
        /// </summary>
        protected int currentUid
        {
            get {return matchState.nextLootUid;}
            set {matchState.nextLootUid = value;}
        }

        [Inject(GameSceneInjection.MATCH_INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder {get;set;}

        public void Init(MatchStateModel match) {
            matchState = match;
            CleanUp();
        }
        
        public void CleanUp() {            
            modelMap.Clear();
        }

        public LootModel GetModel(int uid) {
            if(!modelMap.ContainsKey(uid)) {
                Logger.Error("Could not find model with UID " + uid);
                return null;
            }
            return modelMap[uid];
        }

        public LootModel this[int uid] {
            get {return GetModel(uid);}
        }

        /// <summary>
        /// Returns default(T) for value types and a new instance for reference types, because
        /// default is null only for reference types. It then passes the object through the match
        /// injector and casts the result back.
        /// </summary>
        protected TBindingType Bind<TBindingType>() where TBindingType : new() {
            IInjector injector = injectionBinder.injector;
            TBindingType bindingObject = default(TBindingType) != null
                ? default(TBindingType)
                : new TBindingType();
            return (TBindingType)injector.Inject(bindingObject);
        }
    }
}
