// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredUInt (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredUInt
	{
		private static uint cryptoKey;

		public static void SetNewCryptoKey(uint newKey)
		{
			cryptoKey = newKey;
		}
	}
}
