// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredByte (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredByte
	{
		private static byte cryptoKey;

		public static void SetNewCryptoKey(byte newKey)
		{
			cryptoKey = newKey;
		}
	}
}
