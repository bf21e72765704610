/*
 * Declares a news portal: initialize, check for items to show, get the current item, mark it
 * viewed.
 */
using strange.extensions.promise.api;
using UnityEngine;

namespace RalveZa
{
    public interface IMessagePortalService
    {
        void Init();

        bool AreThereNewsItemsToShow();

        NewsItemVO GetCurrentNewsItem();

        void SetAsViewed(NewsItemVO item);
    }
}
