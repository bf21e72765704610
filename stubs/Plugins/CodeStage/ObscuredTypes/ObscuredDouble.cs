// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredDouble (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredDouble
	{
		private static long cryptoKey;

		public static void SetNewCryptoKey(long newKey)
		{
			cryptoKey = newKey;
		}
	}
}
