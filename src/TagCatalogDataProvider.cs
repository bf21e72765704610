/*
 * Provides the tag catalog under the data id "tag-catalog".
 */
namespace RalveZa
{
	public class TagCatalogDataProvider : AbstractGameDataProvider<CatalogVO<TagVO>>
	{
		protected override string GetDataId()
		{
			return "tag-catalog";
		}
	}
}
