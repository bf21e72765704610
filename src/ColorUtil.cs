/*
 * Converts colour text into Unity Color32 values and writes colours back as hex strings. Parse
 * normalises the input, sends "#" strings to Hex2RGB or Hex2ARGB, and parses "argb(...)",
 * "rgba(...)" and "rgb(...)" as decimal bytes; input with the wrong shape comes back as opaque
 * black. Each *2Hex method writes two uppercase hex digits per channel in the channel order of its
 * name, and Hex2ARGB, Hex2RGB and Hex2RGBA read that order back, with or without a leading "#".
 */
using UnityEngine;
using System.Globalization;

namespace RalveZa {
	public static class ColorUtil {

		public static Color32 Parse(string color){
			string str = color;
			// Fallback for null, empty or wrongly shaped input: opaque black.
			Color32 col = (Color32) Color.black;

			if(string.IsNullOrEmpty(str)){
				return col;
			}
			// Lower-casing keeps hex parsing working, because HexNumber accepts either case, and
			// lets the prefix checks also match "RGB(". Removing spaces lets "rgb(1, 2, 3)" split
			// cleanly on its commas.
			str = str.ToLower().Replace(" ",string.Empty);
			if(str.IndexOf("#") == 0){
				//#FF0000 or #F00
				string modStr = str.Substring(1);
				if(modStr.Length < 3){
					return col;
				}
				// The short form doubles each digit, so "#f00" becomes "ff0000" and parses as
				// opaque red.
				if(modStr.Length == 3){
					char [] chars = new char [6] {modStr[0],modStr[0],modStr[1],modStr[1],modStr[2],modStr[2]};
					modStr = new string(chars);
				}
				// Only 6 digits (RRGGBB) or 8 digits (AARRGGBB, alpha first) pass. Three digits
				// were already expanded, so 4, 5 and 7 digits fall back to black.
				if(modStr.Length < 6 || modStr.Length == 7 || modStr.Length > 8){
					return col;
				}
				if(modStr.Length==6){
					return Hex2RGB(modStr);
				}
				return Hex2ARGB(modStr);

			}else{
				int end = str.IndexOf(")");
				// The first ")" must be the last character, so only a single closing bracket at
				// the very end is accepted.
				if(end != str.Length-1){
					return col;
				}
				int [] indexes = str.IndexesOf(",");
				int componentLength = indexes.Length;
				if(str.IndexOf("argb(") == 0){
					if(componentLength != 3){
						return col;
					}
					// The first component starts after the five-character "argb(" prefix.
					// Components are decimal 0-255, so "argb(128,255,0,0)" gives red at alpha 128.
					byte a = byte.Parse(str.Slice(5,indexes[0]));
					byte r = byte.Parse(str.Slice(indexes[0]+1,indexes[1]));
					byte g = byte.Parse(str.Slice(indexes[1]+1,indexes[2]));
					byte b = byte.Parse(str.Slice(indexes[2]+1,end));
					return new Color32(r,g,b,a);

				}else if(str.IndexOf("rgba(") == 0){
					if(componentLength != 3){
						return col;
					}
					byte r = byte.Parse(str.Slice(5,indexes[0]));
					byte g = byte.Parse(str.Slice(indexes[0]+1,indexes[1]));
					byte b = byte.Parse(str.Slice(indexes[1]+1,indexes[2]));
					byte a = byte.Parse(str.Slice(indexes[2]+1,end));
					return new Color32(r,g,b,a);

				}else if(str.IndexOf("rgb(") == 0){
					if(componentLength != 2){
						return col;
					}
					byte r = byte.Parse(str.Slice(4,indexes[0])); 
					byte g = byte.Parse(str.Slice(indexes[0]+1,indexes[1]));
					byte b = byte.Parse(str.Slice(indexes[1]+1,end));
					return new Color32(r,g,b,255);
				}

			}
			return col;


		}


		public static string ARGB2Hex(Color32 color){
			return color.a.ToString("X2") + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
		}

		public static Color32 Hex2ARGB(string hex){
			if(hex.IndexOf("#")==0){
				hex = hex.Substring(1);
			}
			// Reads fixed positions in AARRGGBB order, so at least eight digits must follow the
			// optional "#".
			byte a = byte.Parse(hex.Substring(0,2),NumberStyles.HexNumber);
			byte r = byte.Parse(hex.Substring(2,2),NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(4,2),NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(6,2),NumberStyles.HexNumber);
			return new Color32(r,g,b,a);
		}

		public static string RGB2Hex(Color32 color){
			return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
		}

		public static Color32  Hex2RGB(string hex){
			if(hex.IndexOf("#")==0){
				hex = hex.Substring(1);
			}
			byte r = byte.Parse(hex.Substring(0,2),NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2,2),NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4,2),NumberStyles.HexNumber);
			return new Color32(r,g,b,255);
		}

		public static string RGBA2Hex(Color32 color){
			return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
		}

		public static Color32 Hex2RGBA(string hex){
			if(hex.IndexOf("#")==0){
				hex = hex.Substring(1);
			}
			byte r = byte.Parse(hex.Substring(0,2),NumberStyles.HexNumber); 
			byte g = byte.Parse(hex.Substring(2,2),NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4,2),NumberStyles.HexNumber);
			byte a = byte.Parse(hex.Substring(6,2),NumberStyles.HexNumber);
			return new Color32(r,g,b,a);
		}


	}
}
