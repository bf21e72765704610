/*
 * Shows an image fetched from a URL through the injected loading service, with a spinner while
 * loading and a fade-in tween when done. OnEnable reloads the stored URL. An empty URL or a failed
 * result falls back to a default texture loaded from Resources. OnDisable detaches the pending
 * promise listener and clears both textures.
 */
using UnityEngine;
using System;

using strange.extensions.promise.impl;

using strange.extensions.mediation.impl;
using Object = UnityEngine.Object;
using Texture = UnityEngine.Texture;

namespace RalveZa
{
    public class ImageLoadingView : View
    {
        public UITexture image;
        public Transform spinner;

        public string imageUrl;

        public TweenAlpha tween;

        public Texture2D defaultLoadingTexture;

        private Promise<Texture> loadTexture;

        [Inject]
        public IResourceLoadingService<Texture> imageLoading { get; set; }

        public void OnEnable()
        {
            SetImageUrl(imageUrl);
        }

        public void SetImageUrl(string url)
        {
            // For an empty or null URL, the spinner is hidden, the tween plays and the default
            // texture is shown, while imageUrl itself is left unchanged.
            if (string.IsNullOrEmpty(url))
            {
                spinner.gameObject.SetActive(false);
                tween.enabled = true;                

                if (defaultLoadingTexture == null) {
                    defaultLoadingTexture = Resources.Load<Texture2D>("UI/icon_cpu");
                }

                image.mainTexture = defaultLoadingTexture;
                return;
            }

            imageUrl = url;
            spinner.gameObject.SetActive( true );

            // When the component is disabled, the URL is stored but not loaded; OnEnable later
            // calls SetImageUrl with it and starts the load.
            if (!enabled) return;

            tween.ResetToBeginning();
            tween.enabled = false;
            
            if (imageLoading != null) {
                loadTexture = imageLoading.Load(url);
                loadTexture.Then(UpdateTexture);
            }
        }

        private void UpdateTexture(Texture t)
        {
            if (!enabled) return;

            // A texture 8 pixels high or less is treated as a failed load and replaced with the
            // default through SetImageUrl(null).
            if (t != null && t.height > 8) // sometimes error images end up being returned, the filter will verify it has a teture and isn't one such texture
            {
                spinner.gameObject.SetActive(false);

                if (!enabled) return;

                image.mainTexture = t;
                t = null;
                image.mainTexture.name = imageUrl;
                tween.enabled = true;
            }
            else
            {
                SetImageUrl(null);
            }
        }
        
        void OnDisable()
        {
            if (loadTexture != null) {
                loadTexture.RemoveListener(UpdateTexture);
            }
            image.mainTexture = null;
            // Cleared here, so the next empty-URL path loads the default texture from Resources
            // again.
            defaultLoadingTexture = null;
        }
    }
}
