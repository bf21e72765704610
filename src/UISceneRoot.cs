/*
 * Scene root that keeps its GameObject alive across scene loads and, on Start, builds and starts a
 * UISceneContext that binds the four inspector-assigned services.
 */
using UnityEngine;
using UnityEngine.UI;

using strange.extensions.context.impl;

namespace RalveZa
{
  public class UISceneRoot : ContextView
  {
    public ScreenBlurService screenBlurService;
    public UITravelTrailsService travelTrailsService;
    public UIPlayerColorService playerColorService;
    public FadeToBlackService fadeToBlackService;

    void Start ()
    {
      DontDestroyOnLoad(this.transform.gameObject);
      context = new UISceneContext (this, true);
      context.Start ();
    }

  }
}
