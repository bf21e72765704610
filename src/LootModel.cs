/*
 * Runtime loot piece built from a LootVO. Its maximum capture HP comes from data, and its current
 * HP is read from saved state and written back along with its tile position.
 */
namespace RalveZa
{
	public class LootModel: GamePieceModel
	{
		public int captureHPMax { get; private set;}
		public int captureHPCurrent { get; set;}

		public LootVO vo;

		public override string name
		{
			get { return Localization.Get(vo.name); }
		}

		public LootModel (LootVO lootVo)
		{
			this.vo = lootVo;
			captureHPMax = lootVo.loot_hp;
		}

		public void FromStateVO(LootStateVO lootState)
		{
			captureHPCurrent = lootState.hp;
		}

		public LootStateVO ToStateVO()
		{
			// currentTile must be set before calling, or this throws.
			return new LootStateVO(){ uid = uid, id = vo.id, x = currentTile.position.x, y = currentTile.position.y, hp = captureHPCurrent };
		}
	}
}
