/*
 * Defines the product tag strings and a service that fetches product entries by a single id, a
 * list of ids, or by tags. Every request method builds a GetProductEntryRequestVO, attaches
 * success and failure delegates, and passes it to the network service. Success hands the response
 * and true to the caller's handler. Failure shows an error through the message service and hands
 * null and false to the handler, so callers must check the flag before using the response.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using RalveZa;


// tags
public class ProductEntryTagId
{
    /// <summary>
    /// Tag id strings; any of them can be passed as tagId to RequestProductEntries or inside the
    /// tags list of RequestProductEntriesByTags.
    /// </summary>
    public const string ALL = "all";
    public const string SHOPFEATURED = "shop_featured";
    public const string SHOPCURRENCY = "shop_currency";
    public const string SHOPBOOST = "shop_boost";
    public const string SHOPGACHA = "shop_gacha";
    public const string FTUEGACHA = "shop_gacha_ftue";
    public const string SHOP_ATTACHMENT = "shop_attachment";
    public const string SHOP_ACCELERATOR = "shop_accelerator";
    public const string SHOP_SKIN = "shop_skin";

    public const string SHOP_PROMO = "shop_promo";

    public const string STORE_APPLE = "store_apple";

    public const string STORE_GOOGLE = "store_google";
}


/// <summary>
/// Depends on the injected network service to send requests and on the message service to show
/// failures.
/// </summary>
public class ProductService : IProductService
{
    [Inject]
    public INetworkService networkService { get; set; }
    [Inject]
    public IMessageService messageService { get; set; }

    [PostConstruct]
    private void PostConstruct()
    {
        RegisterListeners();
    }

    private void RegisterListeners()
    {
    }

    public void RequestProductEntry(string productShopEntryId, string tagId, ProductEntryResponseHandler onProductEntryResponseHandler)
    {
        // A null id gives an empty id list rather than a list that holds null, so the request can
        // still filter by tag alone.
        List<string> productShopEntryIds = new List<string> ();

        if (productShopEntryId != null) {
            productShopEntryIds.Add (productShopEntryId);
        }
        RequestProductEntries (productShopEntryIds, tagId, onProductEntryResponseHandler);
    }

    public void RequestProductEntries(List<string> productShopEntryIds, string tagId, ProductEntryResponseHandler onProductEntryResponseHandler)
    {
        // A null or empty tagId becomes a null tag list, and the remaining four constructor
        // arguments are null; example: RequestProductEntry(null, "shop_boost", h) sends an empty
        // id list and the tag list ["shop_boost"].
        GetProductEntryRequestVO requestVO = new GetProductEntryRequestVO(productShopEntryIds,  string.IsNullOrEmpty(tagId) ? null : new List<string> {
            tagId
        }, null, null, null, null);
        requestVO.onSuccess = delegate (GetProductEntryResponseVO responseVO)
        {
            onProductEntryResponseHandler(responseVO, true);
        };

        requestVO.onFailure = delegate (GetProductEntryResponseVO responseVO)
        {
            // The error text is built from the response's return info, error and method fields,
            // the same way as in the other request methods.
            string errorKey = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
            messageService.ShowError(errorKey, true);
            onProductEntryResponseHandler(null, false);
        };

        networkService.ExecuteRequest(requestVO);
    }

    public void RequestProductEntriesByTags(List<string> tags, ProductEntryResponseHandler onProductEntryResponseHandler)
    {
        // Here the id list is null, not empty, and the tag list is passed on exactly as given.
        GetProductEntryRequestVO requestVO = new GetProductEntryRequestVO(null, tags, null, null, null, null);
        requestVO.onSuccess = delegate (GetProductEntryResponseVO responseVO)
        {
            onProductEntryResponseHandler(responseVO, true);
        };

        requestVO.onFailure = delegate (GetProductEntryResponseVO responseVO)
        {
            string errorKey = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
            messageService.ShowError(errorKey, true);
            onProductEntryResponseHandler(null, false);
        };

        networkService.ExecuteRequest(requestVO);
    }
}
