// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredQuaternion (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt; the game only sets its crypto key, which is kept and used for nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredQuaternion
	{
		private static int cryptoKey;

		public static void SetNewCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}
	}
}
