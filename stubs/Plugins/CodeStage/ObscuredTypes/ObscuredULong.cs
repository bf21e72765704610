// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredULong (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredULong
	{
		private static ulong cryptoKey;

		public static void SetNewCryptoKey(ulong newKey)
		{
			cryptoKey = newKey;
		}
	}
}
