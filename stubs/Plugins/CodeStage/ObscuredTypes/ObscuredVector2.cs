// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredVector2 (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredVector2
	{
		private static int cryptoKey;

		public static void SetNewCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}
	}
}
