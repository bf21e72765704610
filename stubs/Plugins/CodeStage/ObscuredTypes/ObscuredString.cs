// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredString
	{
		private static string cryptoKey;

		public static void SetNewCryptoKey(string newKey)
		{
			cryptoKey = newKey;
		}
	}
}
