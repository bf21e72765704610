/*
 * Runs the intro shown before the first-time tutorial. Awake anchors the widget to the main view,
 * creates the completion signal, and spawns the intro scene under the shared scene root. It
 * subscribes to the scene's animation end and to skip taps, and either one completes the intro.
 * Enabling shows the scene and hides the user profile, and disabling reverses this. Destroying the
 * view destroys the scene, and the intro clip plays audioDelay seconds after Start.
 */
using System.Collections;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;


namespace RalveZa
{
    public class FtueIntroView : View
    {
        public InputDetectable skipInputDetectable;
        public GameObject introScenePrefab;
        public AudioClip introAudioClip;
        public int numTapsToSkip = 2;
        public float audioDelay = 0.3f;

        [Inject]
        public IAudioService audioService { get; set; }

        public Signal onIntroComplete { get; private set; }

        public FtueIntroSceneView sceneView { get; private set; }
        public UserProfileView userProfile { get; private set; }

        private int numTapsDone = 0;

        protected override void Awake()
        {
            base.Awake();

            UIWidget widget = GetComponent<UIWidget>(); 

            widget.SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, -0, -0, 0, 0);

            // The signal is null before Awake, so listeners can only subscribe after it has run.
            onIntroComplete = new Signal();

            userProfile = (UINavigationController.ViewByViewId(ViewId.USER_PROFILE).view.GetComponent<UserProfileView>());

            var sceneGo = Instantiate(introScenePrefab) as GameObject;
            sceneGo.transform.parent = UIScenePrefabRefs.instance.transform;
            sceneView = sceneGo.GetComponent<FtueIntroSceneView>();

            sceneView.animationDetectable.animationEndedSignal.AddListener(OnIntroAnimCompleted);

            sceneGo.SetActive(true);

            skipInputDetectable.inputClickSignal.AddListener(OnTapToSkip);

        }
        /// <summary>
        /// sceneView is set in Awake, which Unity runs before OnEnable, so the scene exists here.
        /// </summary>
        void OnEnable()
        {
            sceneView.gameObject.SetActive(true);
            userProfile.gameObject.SetActive(false);
        }

        void OnDisable()
        {
            sceneView.gameObject.SetActive(false);
            userProfile.gameObject.SetActive(true);       
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            DestroyImmediate(sceneView.gameObject);
        }


        protected override void Start()
        {
            base.Start();
            StartCoroutine(PlayAudioDelayed());
        }

        IEnumerator PlayAudioDelayed()
        {
            yield return new WaitForSeconds(audioDelay);
            audioService.PlayFX(introAudioClip, sceneView.transform, 1f, false, true);
        }


        /// <summary>
        /// With the default of 2, the second tap completes the intro, and every later tap
        /// dispatches again.
        /// </summary>
        private void OnTapToSkip(InputDetectable i)
        {
            numTapsDone += 1;
            if (numTapsDone >= numTapsToSkip)
            {
                onIntroComplete.Dispatch();
            }
        }

        private void OnIntroAnimCompleted(AnimationDetectable a)
        {
            Logger.Debug("OnIntroAnimCompleted");
            onIntroComplete.Dispatch();
        }


    }
}
