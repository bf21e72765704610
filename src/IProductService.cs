/*
 * Declares shop-entry requests. They take one entry id or a list of ids under a tag id, or a list
 * of tags, and each is answered through a ProductEntryResponseHandler.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public interface IProductService
    {
        void RequestProductEntry(string productShopEntryId, string tagId,
            ProductEntryResponseHandler onProductEntryResponseHandler);
        void RequestProductEntries(List<string> productShopEntryId, string tagId,
            ProductEntryResponseHandler onProductEntryResponseHandler);
        void RequestProductEntriesByTags(List<string> tags,
            ProductEntryResponseHandler onProductEntryResponseHandler);
    }
}
