/*
 * Loads tip lists from a JSON text resource into a dictionary keyed by tag when constructed, then
 * hands out a random tip for a requested tag. Load swallows its own errors, so a missing or
 * malformed resource leaves the dictionary null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace RalveZa
{
	public class GameTips
	{
		private static readonly string tipsFilePath = "Data/Tips";
		private Dictionary<string, List<string>> gameTips;

		public class TipsVO
		{
			public string tag;
			public List<string> tips;
		}

		public GameTips()
		{
			try {
				Load();
			}
			catch (Exception err) {
				Logger.Error("FAILED TO LOAD GameTips");
				Debug.LogException(err);
			}
		}

		public string GetTip(string tag)
		{
			// Throws if nothing was loaded, the tag is unknown or its list is empty. The int
			// overload of Random.Range excludes its upper bound, so the index stays in range.
			List<string> tips = gameTips[tag];
			int index = UnityEngine.Random.Range(0, tips.Count);
			return tips[index];
		}
			
		private  void Load()
		{
			try {
				TextAsset file = Resources.Load(tipsFilePath) as TextAsset;
				if (file != null) {
					List<TipsVO> loadingTipsList = JsonConvert.DeserializeObject<List<TipsVO>>(file.text);
					gameTips = new Dictionary<string, List<string>>();
					foreach (TipsVO vo in loadingTipsList)
					{
						// A repeated tag makes Add throw, and the silent catch then keeps only the
						// tags added before it.
						gameTips.Add(vo.tag, vo.tips);
					}
				}
			} catch {
				// no op
			}
		}
	}
}
