/*
 * Merges a JSON list of partial sorting rows into a single UnitSortingVO and keeps the raw text as
 * well.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
	public class UnitSortingDataProvider : AbstractGameDataProvider<UnitSortingVO>
	{
		protected override string GetDataId()
		{
			return "sorting";
		}

		protected override void OnDataLoaded(string data)
		{
			// Store raw data first
			rawData = data;

			parsedData = new UnitSortingVO();
			List<UnitSortingVO> sortVOList = JsonConvert.DeserializeObject<List<UnitSortingVO>>(data);

			foreach (UnitSortingVO sortVO in sortVOList)
			{
				// Each row contributes only its first non-null field, checked in the order class,
				// skin, filter. A later row overwrites an earlier one for the same field.
				if (sortVO.unit_class != null)
				{
					parsedData.unit_class = sortVO.unit_class;
				}
				else if (sortVO.unit_skin != null)
				{
					parsedData.unit_skin = sortVO.unit_skin;
				}
				else if (sortVO.sort_filter != null)
				{
					parsedData.sort_filter = sortVO.sort_filter;
				}
			}
		}
	}
}
