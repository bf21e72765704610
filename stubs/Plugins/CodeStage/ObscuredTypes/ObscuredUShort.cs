// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredUShort (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredUShort
	{
		private static ushort cryptoKey;

		public static void SetNewCryptoKey(ushort newKey)
		{
			cryptoKey = newKey;
		}
	}
}
