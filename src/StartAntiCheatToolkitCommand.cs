/*
 * Sets up the anti-cheat toolkit. It creates a persistent object under the context view that holds
 * an AntiCheatable handler, gives each obscured type a crypto key, then starts three detectors
 * that report to that handler. Each key is read from ObscuredPrefs under its own prefs key when
 * present; otherwise it is drawn at random and stored. A device therefore reuses the same keys on
 * every launch after the first. All keys are set before any detector starts.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

namespace RalveZa
{
	public class StartAntiCheatToolkitCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			Logger.Log("StartAntiCheatToolkitCommand");

			string go_name = "AntiCheatToolkit";
			GameObject ACTpoller = new GameObject(go_name);
			ACTpoller.transform.parent = contextView.transform;
			UnityEngine.Object.DontDestroyOnLoad(ACTpoller);
			// AntiCheatable supplies the callbacks for all three detectors.
			AntiCheatable antiCheatable = ACTpoller.AddComponent<AntiCheatable>();

			// Set new crypto key for each type
			ObscuredPrefs.SetNewCryptoKey(GetStringCryptoKey(PlayerPrefsString.OBSCURED_PREFS.key));
			// Wider types reuse the narrower helpers: decimal, double and long get an int-range
			// key widened to long, and float, quaternion and the two vectors get a plain int key.
			ObscuredBool.SetNewCryptoKey(GetByteCryptoKey(PlayerPrefsInt.OBSCURED_BOOL.key));
			ObscuredByte.SetNewCryptoKey(GetByteCryptoKey(PlayerPrefsInt.OBSCURED_BYTE.key));
			ObscuredChar.SetNewCryptoKey(GetCharCryptoKey(PlayerPrefsInt.OBSCURED_CHAR.key));
			ObscuredDecimal.SetNewCryptoKey(GetLongCryptoKey(PlayerPrefsInt.OBSCURED_DECIMAL.key));
			ObscuredDouble.SetNewCryptoKey(GetLongCryptoKey(PlayerPrefsInt.OBSCURED_DOUBLE.key));
			ObscuredFloat.SetNewCryptoKey(GetIntCryptoKey(PlayerPrefsInt.OBSCURED_FLOAT.key));
			ObscuredInt.SetNewCryptoKey(GetIntCryptoKey(PlayerPrefsInt.OBSCURED_INT.key));
			ObscuredLong.SetNewCryptoKey(GetLongCryptoKey(PlayerPrefsInt.OBSCURED_LONG.key));
			ObscuredQuaternion.SetNewCryptoKey(GetIntCryptoKey(PlayerPrefsInt.OBSCURED_QUATERNION.key));
			ObscuredSByte.SetNewCryptoKey(GetSByteCryptoKey(PlayerPrefsInt.OBSCURED_SBYTE.key));
			ObscuredShort.SetNewCryptoKey(GetShortCryptoKey(PlayerPrefsInt.OBSCURED_SHORT.key));
			ObscuredString.SetNewCryptoKey(GetStringCryptoKey(PlayerPrefsString.OBSCURED_STRING.key));
			ObscuredUInt.SetNewCryptoKey(GetUIntCryptoKey(PlayerPrefsInt.OBSCURED_UINT.key));
			ObscuredULong.SetNewCryptoKey(GetULongCryptoKey(PlayerPrefsInt.OBSCURED_ULONG.key));
			ObscuredUShort.SetNewCryptoKey(GetUShortCryptoKey(PlayerPrefsInt.OBSCURED_USHORT.key));
			ObscuredVector2.SetNewCryptoKey(GetIntCryptoKey(PlayerPrefsInt.OBSCURED_VECTOR2.key));
			ObscuredVector3.SetNewCryptoKey(GetIntCryptoKey(PlayerPrefsInt.OBSCURED_VECTOR3.key));


			// Start the Detectors
			ObscuredCheatingDetector ocd = ACTpoller.AddComponent<ObscuredCheatingDetector>();
			ocd.autoDispose = true;
			ocd.keepAlive = true;
			ObscuredCheatingDetector.StartDetection(antiCheatable.OnObscuredCheatingDetected);

			SpeedHackDetector sh = ACTpoller.AddComponent<SpeedHackDetector>();
			sh.autoDispose = true;
			sh.keepAlive = true;
			// Passes the handler, a 1-second check interval, a false-positive allowance of 3 and a
			// cool-down of 30 to the toolkit.
			SpeedHackDetector.StartDetection(antiCheatable.OnSpeedHackDetected, 1f, 3, 30);

			InjectionDetector id = ACTpoller.AddComponent<InjectionDetector>();
			id.autoDispose = true;
			id.keepAlive = true;
			InjectionDetector.StartDetection(antiCheatable.OnInjectionDetected);
		}

		/// <summary>
		/// Random.Range with int arguments excludes its maximum, so new keys run from 0 to 254. A
		/// stored value outside 0 to 255 would make Convert.ToByte throw an OverflowException.
		/// </summary>
		private byte GetByteCryptoKey(string key) {

			int cryptoKeyInt = 0;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyInt = ObscuredPrefs.GetInt(key);
			}
			else
			{
				cryptoKeyInt = UnityEngine.Random.Range (0, 255);
				ObscuredPrefs.SetInt(key, cryptoKeyInt);
			}

			byte crpytoKeyByte = Convert.ToByte(cryptoKeyInt);

			return crpytoKeyByte;
		}

		/// <summary>
		/// New keys are printable ASCII codes from 32 to 126; for example, 65 becomes 'A'.
		/// </summary>
		private char GetCharCryptoKey(string key) {

			int cryptoKeyInt = 0;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyInt = ObscuredPrefs.GetInt(key);
			}
			else
			{
				cryptoKeyInt = UnityEngine.Random.Range (32, 127);
				ObscuredPrefs.SetInt(key, cryptoKeyInt);
			}

			char cryptoKeyChar = Convert.ToChar(cryptoKeyInt);

			return cryptoKeyChar;
		}

		/// <summary>
		/// New keys fall between 0 and 999998; a stored key is returned as read, without a range
		/// check.
		/// </summary>
		private int GetIntCryptoKey(string key) {
			
			int cryptoKeyInt = 0;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyInt = ObscuredPrefs.GetInt(key);
			}
			else
			{
				cryptoKeyInt = UnityEngine.Random.Range (0, 999999);
				ObscuredPrefs.SetInt(key, cryptoKeyInt);
			}
			
			return cryptoKeyInt;
		}

		/// <summary>
		/// Widens the int key to long; every int fits, so the conversion cannot overflow.
		/// </summary>
		private long GetLongCryptoKey(string key) {

			int cryptoKeyInt = GetIntCryptoKey(key);
			
			long cryptoKeyLong = Convert.ToInt64(cryptoKeyInt);
			
			return cryptoKeyLong;
		}

		/// <summary>
		/// New keys run from -128 to 126, since the maximum is excluded.
		/// </summary>
		private sbyte GetSByteCryptoKey(string key) {

			int cryptoKeyInt = 0;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyInt = ObscuredPrefs.GetInt(key);
			}
			else
			{
				cryptoKeyInt = UnityEngine.Random.Range (-128, 127);
				ObscuredPrefs.SetInt(key, cryptoKeyInt);
			}

			sbyte cryptoKeySByte = Convert.ToSByte(cryptoKeyInt);

			return cryptoKeySByte;
		}

		/// <summary>
		/// New keys run from -32768 to 32766.
		/// </summary>
		private short GetShortCryptoKey(string key) {

			int cryptoKeyInt = 0;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyInt = ObscuredPrefs.GetInt(key);
			}
			else
			{
				cryptoKeyInt = UnityEngine.Random.Range (-32768, 32767);
				ObscuredPrefs.SetInt(key, cryptoKeyInt);
			}

			short cryptoKeyShort = Convert.ToInt16(cryptoKeyInt);

			return cryptoKeyShort;
		}

		/// <summary>
		/// Under the same exclusive maximum, the draw runs from 0 to 0xfffffe. Format pads it to
		/// six lowercase hex digits; for example, 255 becomes "0000ff".
		/// </summary>
		private string GetStringCryptoKey(string key) {

			string cryptoKeyString;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyString = ObscuredPrefs.GetString(key);
			}
			else
			{
				// Random hex string
				int r = UnityEngine.Random.Range(0x000000, 0xffffff);
				cryptoKeyString = string.Format("{0:x6}", r);
				ObscuredPrefs.SetString(key, cryptoKeyString);
			}
			
			return cryptoKeyString;
		}

		/// <summary>
		/// Convert.ToUInt32 throws for a negative int; freshly drawn int keys are never negative.
		/// </summary>
		private uint GetUIntCryptoKey(string key) {

			int cryptoKeyInt = GetIntCryptoKey(key);
			
			uint cryptoKeyUint = Convert.ToUInt32(cryptoKeyInt);
			
			return cryptoKeyUint;
		}

		/// <summary>
		/// Same conversion rule as the uint key: a negative stored int would throw, and fresh keys
		/// start at 0.
		/// </summary>
		private ulong GetULongCryptoKey(string key) {

			int cryptoKeyInt = GetIntCryptoKey(key);
			
			ulong cryptoKeyULong = Convert.ToUInt64(cryptoKeyInt);
			
			return cryptoKeyULong;
		}

		/// <summary>
		/// New keys run from 0 to 65534; the converted result is returned.
		/// </summary>
		private ushort GetUShortCryptoKey(string key) {

			int cryptoKeyInt = 0;
			if (ObscuredPrefs.HasKey(key))
			{
				cryptoKeyInt = ObscuredPrefs.GetInt(key);
			}
			else
			{
				cryptoKeyInt = UnityEngine.Random.Range (0, 65535);
				ObscuredPrefs.SetInt(key, cryptoKeyInt);
			}

			ushort cryptoKeyShort = Convert.ToUInt16(cryptoKeyInt);
			
			return cryptoKeyShort;
		}
	}
}
