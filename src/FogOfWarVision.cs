/*
 * Tracks one player's view of the tiles in four boolean layers, keyed by VisionGroup name: Vision,
 * StickySpots, BlindSpots and Path. The indexer combines them: with fog disabled every tile is
 * visible; otherwise a blind spot hides a tile, and a sticky spot or normal vision shows it.
 * IsUnitVisible adds rules for units on top of that. Setup must run before lookups, because reads
 * index the layers directly and need an entry for the tile. The copy constructor makes independent
 * layer dictionaries but shares the grid and the player.
 */
namespace RalveZa
{
    using System.Collections.Generic;
    using System.Linq;

    public class FogOfWarVision
    {
        public enum VisionGroup
        {
            Vision,
            StickySpots,
            BlindSpots,
            Path
        }

        /// <summary>
        /// Outer keys are the enum names produced by ToString; each inner dictionary maps a tile to
        /// its flag in that layer.
        /// </summary>
        private Dictionary<string, Dictionary<TileModel, bool>> tiles;
        private bool isFogOfWarEnabled;
        private GridModel grid;
        private PlayerStateModel associatedPlayer;

        public FogOfWarVision(PlayerStateModel player)
        {
            // Only the four empty layers are created here; the fog flag and grid stay unset until
            // Setup.
            tiles = new Dictionary<string, Dictionary<TileModel, bool>>();
            tiles[VisionGroup.Vision.ToString()] = new Dictionary<TileModel, bool>();
            tiles[VisionGroup.StickySpots.ToString()] = new Dictionary<TileModel, bool>();
            tiles[VisionGroup.BlindSpots.ToString()] = new Dictionary<TileModel, bool>();
            tiles[VisionGroup.Path.ToString()] = new Dictionary<TileModel, bool>();
            associatedPlayer = player;
        }

        public FogOfWarVision(FogOfWarVision source)
        {
            tiles = new Dictionary<string, Dictionary<TileModel, bool>>();
            // Each layer gets a new dictionary with the same entries, so later updates on the copy
            // leave the source unchanged, though the TileModel keys are shared.
            tiles[VisionGroup.Vision.ToString()] = new Dictionary<TileModel, bool>(source.tiles[VisionGroup.Vision.ToString()]);
            tiles[VisionGroup.StickySpots.ToString()] = new Dictionary<TileModel, bool>(source.tiles[VisionGroup.StickySpots.ToString()]);
            tiles[VisionGroup.BlindSpots.ToString()] = new Dictionary<TileModel, bool>(source.tiles[VisionGroup.BlindSpots.ToString()]);
            tiles[VisionGroup.Path.ToString()] = new Dictionary<TileModel, bool>(source.tiles[VisionGroup.Path.ToString()]);
            associatedPlayer = source.associatedPlayer;
            isFogOfWarEnabled = source.isFogOfWarEnabled;
            grid = source.grid;
        }

        public void Setup(bool fowEnabled, GridModel gridModel)
        {
            isFogOfWarEnabled = fowEnabled;
            grid = gridModel;
            // Every tile starts false in all layers, and because writes go through the indexer,
            // calling Setup again resets them.
            foreach (TileModel tile in gridModel.GetAllTiles())
            {
                tiles[VisionGroup.Vision.ToString()][tile] = false;
                tiles[VisionGroup.StickySpots.ToString()][tile] = false;
                tiles[VisionGroup.BlindSpots.ToString()][tile] = false;
                tiles[VisionGroup.Path.ToString()][tile] = false;
            }
        }

        public bool this[TileModel tileModel]
        {
            get
            {
                if (!isFogOfWarEnabled) return true;
                // Blind spots override both sticky spots and vision, e.g. a tile with Vision true
                // and BlindSpots true reads as hidden.
                if (tiles[VisionGroup.BlindSpots.ToString()][tileModel]) return false;
                return tiles[VisionGroup.StickySpots.ToString()][tileModel] ||
                    tiles[VisionGroup.Vision.ToString()][tileModel];
            }
        }

        public void UpdateTile(TileModel tileToUpdate, VisionGroup group, bool visibility)
        {
            // The indexer assignment adds the tile if it is missing, so writes never fail on an
            // unknown tile.
            tiles[group.ToString()][tileToUpdate] = visibility;
        }

        public FogOfWarVision UpdateTiles(IEnumerable<TileModel> tilesToUpdate, VisionGroup group, bool visibility)
        {
            foreach(TileModel tile in tilesToUpdate)
            {
                UpdateTile(tile, group, visibility);
            }
            // Returns this so calls can be chained.
            return this;
        }

        /// <summary>
        /// atTile lets a caller test visibility as if the unit stood on another tile, for instance
        /// one on a path.
        /// </summary>
        public bool IsUnitVisible(UnitModel unit, TileModel atTile = null)
        {
            if (this.grid == null)
            {
                // A null grid means Setup has not been called for this player.
                Logger.Error("Player is not setup correctly. Grid is not set.");
                return false;
            }
            if (unit == null)
            {
                return false;
            }
            if (unit.currentTile == null)
            {
                return false;
            }
            if (atTile == null)
            {
                atTile = unit.currentTile;
            }

            bool isVip = unit.isVip;
            bool canSeeTarget = this[atTile];
            bool isTargetEnemy = unit.IsEnemy(this.associatedPlayer);
            bool adjToFriendlyUnit = this.grid.GetAdjacentTiles(atTile.position).Any(t => t.unit != null && t.unit.owner == this.associatedPlayer);
            bool adjToFriendlyBuilding = this.grid.GetAdjacentTiles(atTile.position).Any(t => t.terrain is BuildingModel && t.terrain.owner == this.associatedPlayer);
            // A neighbouring tile marked in the Path layer counts as friendly presence in the same
            // way as an adjacent own unit or building.
            bool inFriendlyPath = this.grid.GetAdjacentTiles(atTile.position).Any(t => this.tiles[VisionGroup.Path.ToString()][t]);
            bool isInStealthMode = unit.isStealthMode;
            // Concealing terrain only matters while fog of war is enabled.
            bool fallsInConcealingTerrain = (atTile.ConcealsUnits() != false) && this.isFogOfWarEnabled;

            // VIP units are always visible; otherwise the tile must be visible, and an enemy also
            // needs a friendly neighbour, a Path neighbour, or to be neither in stealth nor on
            // concealing terrain, e.g. a stealthed enemy on a visible tile with no friendly
            // neighbours is hidden.
            return isVip || ( canSeeTarget && (!isTargetEnemy || adjToFriendlyUnit || adjToFriendlyBuilding || inFriendlyPath || !isInStealthMode && !fallsInConcealingTerrain));
        }
    }
}
