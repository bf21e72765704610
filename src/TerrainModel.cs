/*
 * Terrain piece built from a TerrainVO, from which it copies the id, type, destroyed-tile id and
 * sea-loading flag. ToStateVO writes the terrain into a state object for saving, and FromStateVO
 * reads back only the uid and id.
 */
namespace RalveZa {
    public class TerrainModel : GamePieceModel {
        public TerrainModel(TerrainVO vo) {
            this.vo = vo;

            // The constructor always sets uid to 0, and only FromStateVO replaces it with a saved
            // uid.
            uid = 0;
            id = vo.id;
            type = vo.type;
            destroyedTileId = vo.destroyed_tile_id;
            canLoadSea = vo.can_load_sea;
        }

        public TerrainVO vo { get; private set; } /*type=TerrainVO, contents=undefined*/ /*ENDTYPE*/

        public string type { get; private set; } /*type=string, contents=undefined*/ /*ENDTYPE*/

        public string destroyedTileId { get; private set; } /*type=string, contents=undefined*/ /*ENDTYPE*/

        public override string name {
            get {
                // The value object's name serves as a Localization key and is looked up on every
                // read, with nothing cached.
                return Localization.Get(vo.name);
            }
        }

        public bool canLoadSea { get; private set; } /*type=bool, contents=undefined*/ /*ENDTYPE*/

        /// Returns a string that represents the current object.
        /// A string that represents the current object.
        public override string ToString() {
            return string.Format("[Terrain: id={0}, type={1}]", id, type);
        }

        /// <summary>
        /// Requires the piece to sit on a tile, because x and y come from currentTile; the owner
        /// index is supplied by the caller, not stored here.
        /// </summary>
        public virtual TerrainStateVO ToStateVO(int ownerIndex) {
            TerrainStateVO tsVO = new TerrainStateVO() {
                uid = this.uid,
                id = this.id,
                x = base.currentTile.position.x,
                y = base.currentTile.position.y,
                owner = ownerIndex
            };

            return tsVO;
        }

        /// <summary>
        /// Type, destroyedTileId, name and position are left as they are; they still come from the
        /// constructor's value object and the current tile.
        /// </summary>
        public virtual void FromStateVO(TerrainStateVO vo) {
            this.uid = vo.uid;
            this.id = vo.id;
        }
    }
}
