/*
 * Fetches the friends list over the network into a cache and hands it to a callback, optionally
 * leaving out the current user, and loads profile pictures with a disk cache. RequestFriends calls
 * its handler in both cases: on success after replacing the cache, on failure with the previous
 * cache and false, before showing the error. Profile pictures are loaded by coroutines run through
 * the executor. They are read from a PNG under persistentDataPath/turbofriends when one exists and
 * no update is forced, otherwise from the given URL, and downloaded images are written back to
 * that file.
 */
namespace RalveZa
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    public class FriendsService : IFriendsService
    {
        [Inject] public IUserModel userModel { get; set; }
        [Inject] public IMessageService messageService { get; set; }
        [Inject] public IOperationExecutor executor { get; set; }
        [Inject] public INetworkService networkService { get; set; }

        /// <summary>
        /// Set to an empty list in PostConstruct, so a failure before any success delivers an empty
        /// list.
        /// </summary>
        private List<FriendVO> cachedFriends;

        [PostConstruct]
        public void PostConstruct()
        {
            cachedFriends = new List<FriendVO>();
        }

        public void RequestFriends(FriendsRetrievedHandler onFriendsRetrieved, bool includeSelf = false)
        {
            GetFriendsRequestVO request = new GetFriendsRequestVO();
            request.onSuccess = (responseVO) =>
            {
                StoreFriends(responseVO.friends);
                onFriendsRetrieved(GetFilteredFriends(includeSelf), true);
            };
            request.onFailure = (responseVO) =>
            {
                // return_info is preferred over error when both are present.
                string error = responseVO.return_info != null ? responseVO.return_info : responseVO.error;
                onFriendsRetrieved(GetFilteredFriends(includeSelf), false);
                messageService.ShowError(error, true);
            };

            networkService.ExecuteRequest<GetFriendsResponseVO>(request);
        }

        private void StoreFriends(List<FriendVO> friends)
        {
            if (friends != null)
            {
                // A null list in the response keeps the previous cache.
                this.cachedFriends = friends;
            }
        }

        private List<FriendVO> GetFilteredFriends(bool includeSelf)
        {
            if (includeSelf)
            {
                // The cached list itself is returned, so changes made by the caller change the
                // cache.
                return this.cachedFriends;
            }
            else
            {
                List<FriendVO> filteredFriends = new List<FriendVO>();

                foreach (FriendVO friend in cachedFriends)
                {
                    // Entries whose turbo_user_id equals the current user's id are left out.
                    if (friend.turbo_user_id != userModel.id)
                    {
                        filteredFriends.Add(friend);
                    }
                }
                
                return filteredFriends;
            }
        }



        public void UpdateProfilePicture(ProfilePicRetrievedHandler picHandler, string url, string turboId, bool forceUpdate = false)
        {
            // Without an executor or a handler nothing runs and no callback is made.
            if (executor != null && picHandler != null)
            {
                this.executor.Execute(this.UpdateProfilePictureInternal(picHandler, url, turboId, forceUpdate));
            }
        }

        private IEnumerator UpdateProfilePictureInternal(ProfilePicRetrievedHandler picHandler, string url, string turboId, bool forceUpdate)
        {
            // The id "pnp" gets the bundled icon directly, with no file or network access.
            if (turboId == "pnp")
            {
                Texture2D cpuTexture = Resources.Load<Texture2D>("UI/icon_cpu");
                picHandler(cpuTexture);
                yield break;
            }

            if (turboId == "cpu" || turboId == "pve")
            {
                // The ids "cpu" and "pve" always bypass the local file and load from the URL.
                forceUpdate = true;
            }

            string path = this.TextureFilePath(turboId, false);
            bool useLocalStorage = File.Exists(path) && !forceUpdate;
            string urlPath = this.TextureFilePath(turboId, true);
            if (!useLocalStorage)
            {
                urlPath = url;
            }

            WWW textureLoad = new WWW(urlPath);
            yield return textureLoad;
            if (textureLoad.error != null)
            {
                Logger.Error(textureLoad.error);
                Texture2D cpuTexture = Resources.Load<Texture2D>("UI/icon_cpu");
                picHandler(cpuTexture);
                yield break;
            }

            Texture2D loadedTexture = textureLoad.texture;
            textureLoad.Dispose();
            
            // A texture narrower than 10 pixels is replaced by the bundled icon.
            if (loadedTexture.width < 10)
            {
                Texture2D cpuTexture = Resources.Load<Texture2D>("UI/icon_cpu");
                picHandler(cpuTexture);
                yield break;
            }

            if (loadedTexture.width > 256)
            {
                // Only the width is checked, and the image is scaled to 256x256 whatever its
                // aspect ratio.
                ImageUtil.Bilinear(loadedTexture, 256, 256);
            }

            // The handler receives the texture before it is saved; saving happens on later frames.
            picHandler(loadedTexture);
            yield return null;
            textureLoad.Dispose();

            // Only textures fetched from the URL are saved; a texture read from the local file is
            // not written again.
            if (!useLocalStorage && loadedTexture != null)
            {
                if (!Directory.Exists(Application.persistentDataPath + "/turbofriends/"))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/turbofriends/");
                }

                if (File.Exists(path))
                {
                    FileAttributes newPathAttrs = File.GetAttributes(path);
                    // Clearing the read-only flag lets WriteAllBytes overwrite the existing file.
                    newPathAttrs &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(path, newPathAttrs);
                }
                byte[] bytes = loadedTexture.EncodeToPNG();
                // The yields spread encoding and writing across separate frames.
                yield return null;
                File.WriteAllBytes(path, bytes);
                bytes = null;
                yield return null;
            }
            loadedTexture = null;
            Resources.UnloadUnusedAssets();
        }

        private string TextureFilePath(string name, bool usePrefix)
        {
            string urlPrefix = usePrefix ? "file://" : string.Empty;
            return urlPrefix + Application.persistentDataPath + "/turbofriends/" + name + ".png";
        }
    }
}
