/*
 * Provides the product catalog under the data id "product-catalog".
 */
namespace RalveZa
{
	public class ProductCatalogDataProvider : AbstractGameDataProvider<CatalogVO<ProductVO>>
	{
		protected override string GetDataId()
		{
			return "product-catalog";
		}
	}
}
