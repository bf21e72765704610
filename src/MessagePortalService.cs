/*
 * Keeps a local copy of news items from the inventory and picks which one to show. It requests the
 * NEWS_ITEM inventory at construction and again on each NEWS notification, parsing every item's
 * JSON data into a NewsItemVO keyed by item id. AreThereNewsItemsToShow gates news on a skip
 * property, a keycard tag and whether one was viewed since the app last paused. GetCurrentNewsItem
 * then picks one showable item, and SetAsViewed counts the view locally and on the server.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;

namespace RalveZa
{
    public class MessagePortalService : IMessagePortalService
    {
#pragma warning disable 169
        [Inject]
        public NotificationServiceSignal notificationServiceSignal { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

        [Inject]
        public IPauseDetectionService pauseDetectionService { get; set; }

        [Inject]
        public IServerTimeService serverTimeService { get; set; }

        [Inject]
        public INetworkService networkService { get; set; }

        private List<ItemVO> newsInventoryItems
        {
            get { return inventoryService.GetItemsByTagId( new [] { InventoryCategory.NEWS_ITEM.id } ); }
        }

        private Dictionary<string, NewsItemVO> newsItems;
        /// <summary>
        /// Set by SetAsViewed and cleared when a pause is detected, so AreThereNewsItemsToShow
        /// reports nothing between a view and the next pause.
        /// </summary>
        private bool viewedSinceLastPause;

        [PostConstruct]
        public void PostConstruct()
        {
            // Starts empty so the checks below work before the first inventory response arrives.
            newsItems = new Dictionary<string, NewsItemVO>();
            RegisterListeners();
            Init();
        }

        private void RegisterListeners()
        {
            notificationServiceSignal.AddListener(OnNewsNotification);
        }

        private void OnNewsNotification(NotificationType notifType, List<string> items)
        {
            if(notifType == NotificationType.NEWS)
            {
                Logger.Info("News notification received! Refreshing!");
                Init();
            }
        }

        public void Init()
        {
            // Asynchronous; newsItems is replaced only when OnNewsRetrieved gets a successful
            // result, and a failure keeps the old items.
            inventoryService.RequestInventory(InventoryCategory.NEWS_ITEM, OnNewsRetrieved, true);
        }

        private void OnNewsRetrieved(List<ItemVO> newsItemsRetrieved, bool success)
        {
            if(!success)
            {
                Logger.Error("News retrieval failed!");
                return;
            }

            ProcessNewsItems(newsItemsRetrieved);
        }

        private void ProcessNewsItems(List<ItemVO> newsItemsRetrieved)
        {
            // Replaced wholesale, so items gone from the inventory drop out; for a repeated item
            // id the last one wins.
            newsItems = new Dictionary<string, NewsItemVO>();
            foreach(ItemVO item in newsItemsRetrieved)
            {
                NewsItemVO news = JsonConvert.DeserializeObject<NewsItemVO>(item.data);
                news.item_id = item.item_id;
                newsItems[news.item_id] = news;
            }
        }

        /// <summary>
        /// True if any keycard item carries the news_enabled tag.
        /// </summary>
        private bool AreNewsEnabled()
        {
            bool newsEnabled = false;
            List<ItemVO> itemsKeycard = inventoryService.GetItemsByTagId( new [] { InventoryCategory.KEYCARD.id } );
            foreach(ItemVO item in itemsKeycard)
            {
                if(item.tag_ids.Contains("news_enabled"))
                {
                    newsEnabled = true;
                }
            }
            return newsEnabled;
        }

        public bool AreThereNewsItemsToShow()
        {
            if (GameProperties.skipNews)
                return false;

            if (!AreNewsEnabled())
            {
                Logger.Info("Name has not been entered, skipping News item.");
                return false;
            }

            // A pause since the last check clears the viewed flag and resets detection, so the
            // next check only sees later pauses.
            bool hasPausedSinceLastCheck = pauseDetectionService.HasPausedSinceLastReset();

            if(hasPausedSinceLastCheck)
            {
                viewedSinceLastPause = false;
                pauseDetectionService.ResetPauseDetection();
            }

            if(viewedSinceLastPause)
                return false;
            
            foreach(NewsItemVO newsItem in newsItems.Values)
            {
                if(ShouldItemBeShown(newsItem))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ShouldItemBeShown(NewsItemVO item)
        {
            // An item is hidden once shown view_counter_max times or after its expiration_date
            // passes in server epoch time.
            if(item.view_counter_current >= item.view_counter_max)
                return false;
            
            if(item.expiration_date < serverTimeService.GetServerTimeSinceEpoch())
                return false;

            return true;
        }

        public NewsItemVO GetCurrentNewsItem()
        {
            //We need to group them by type
            Dictionary<int, List<string>> defaultNews = new Dictionary<int, List<string>>();
            Dictionary<int, List<string>> customNews = new Dictionary<int, List<string>>();
            foreach(NewsItemVO news in newsItems.Values)
            {
                //Firstly, let's filter
                if (!ShouldItemBeShown(news))
                    continue;

                //Secondly, let's separate them into two categories - default, etc..
                int pri = ((int)news.priority);
                // Only type "default" goes to defaultNews; any other type counts as custom and
                // wins over every default.
                if(news.type == "default")
                {
                    if(!defaultNews.Keys.Contains(pri))
                        defaultNews[pri] = new List<string>();
                    defaultNews[pri].Add(news.item_id);
                }
                else
                {
                    if(!customNews.Keys.Contains(pri))
                        customNews[pri] = new List<string>();
                    customNews[pri].Add(news.item_id);
                }
            }

            //Thirdly, custom ones always show up first
            if(customNews.Count > 0)
                return SelectFromHighestPriorityItemsInDict(customNews);

            //Fourthly, default ones only show up if there are no custom ones
            if(defaultNews.Count > 0)
                return SelectFromHighestPriorityItemsInDict(defaultNews);

            //Lastly, error catch
            return null;
        }

        /// <summary>
        /// Takes the largest priority key and a uniformly random id from its list; Random.Range
        /// with ints excludes the upper bound, so the index stays in range. E.g. keys 1 and 3 with
        /// two ids at 3 pick one of those two.
        /// </summary>
        private NewsItemVO SelectFromHighestPriorityItemsInDict(Dictionary<int, List<string>> dict)
        {
            if(dict.Count == 0)
                return null;
            
            //Find highest priority int
            int highestPri = -1;
            foreach(int i in dict.Keys)
            {
                if(i > highestPri)
                    highestPri = i;
            }

            //Return a random item of that priority
            return newsItems[dict[highestPri][Random.Range(0, dict[highestPri].Count)]];
        }

        public void SetAsViewed(NewsItemVO item)
        {
            IncrementViewedOnNewsItem(item);
            viewedSinceLastPause = true;
        }

        private void IncrementViewedOnNewsItem(NewsItemVO item)
        {
            //Increment it locally
            item.view_counter_current++;
            //Push this change up to the server
            string jsonData = JsonConvert.SerializeObject(item);
            // Sends the whole item, with the raised counter, as the item's new data; the response
            // is not handled.
            UpdateItemRequestVO reqVO = new UpdateItemRequestVO(item.item_id, jsonData, null, null);
            networkService.ExecuteRequest(reqVO);
        }
    }
}
