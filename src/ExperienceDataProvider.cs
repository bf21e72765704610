/*
 * Supplies experience rows from a single manifest, keyed by level as a string, and answers which
 * level unlocks a feature tag. Building the keys also stores the last parsed row's level in the
 * static maxLevel, which every instance shares.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class ExperienceDataProvider : AbstractKeyedGameDataProvider<ExperienceVO> 
	{
		
		/// <summary>
		/// Returned by LevelForFeatureUnlock when no row carries the tag.
		/// </summary>
		private static long DEFAULT_UNLOCK_LEVEL;

		// experience table currently sorted in ascending order of level
		public static long maxLevel = 0;

		protected override DataLoadMethod GetDataLoadMethod() {
			return DataLoadMethod.SingleManifest;
		}

		/// <summary>
		/// Scans rows in list order and returns the first row whose tags include the name, so with
		/// rows in ascending order the lowest such level wins.
		/// </summary>
		public static long LevelForFeatureUnlock(string featureUnlock, List<ExperienceVO> experienceData)
		{
			foreach (ExperienceVO experience in experienceData)
			{
				foreach (string tag in experience.feature_unlock_tag)
				{
					if (tag == featureUnlock)
					{
						return experience.level;
					}
				}
			}

			return DEFAULT_UNLOCK_LEVEL;
		}

		protected override string GetDataId() {
			return "experience";
		}


        protected override Dictionary<string, ExperienceVO> CreateKeyedData(List<ExperienceVO> parsedData=null) {
            parsedData = parsedData == null ? this.parsedData : parsedData;

            Dictionary<string, ExperienceVO> keyedData = new Dictionary<string, ExperienceVO>();

            if (parsedData == null || parsedData.Count == 0) {
                return keyedData;
            }

            foreach (ExperienceVO data in parsedData) {
                string key = data.level.ToString();

                if (keyedData.ContainsKey(key)) {
                    Logger.Error("Duplicate level : " + key + " for type : ExperienceVO");
                    continue;
                }

                keyedData.Add(key, data);
            }

			// Takes the last row rather than the highest key: rows at levels 1, 2, 5 give maxLevel
			// 5, and this runs even when duplicate rows were skipped.
			maxLevel = parsedData[parsedData.Count - 1].level;

            return keyedData;
        }

	}
}
