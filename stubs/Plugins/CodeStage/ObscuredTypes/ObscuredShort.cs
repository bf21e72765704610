// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredShort (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredShort
	{
		private static short cryptoKey;

		public static void SetNewCryptoKey(short newKey)
		{
			cryptoKey = newKey;
		}
	}
}
