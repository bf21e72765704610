// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredSByte (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredSByte
	{
		private static sbyte cryptoKey;

		public static void SetNewCryptoKey(sbyte newKey)
		{
			cryptoKey = newKey;
		}
	}
}
