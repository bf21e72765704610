// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredChar (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredChar
	{
		private static char cryptoKey;

		public static void SetNewCryptoKey(char newKey)
		{
			cryptoKey = newKey;
		}
	}
}
