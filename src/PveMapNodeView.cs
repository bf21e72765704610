/*
 * Presents a campaign map node. Each of the four Set methods paints the node sprite with its color
 * and toggles the two markers: the selection marker shows only when selected, and the lock marker
 * only when locked. The mediator compares m_nodeID with the campaign template and fills
 * completionSprite with mission progress.
 */
using strange.extensions.mediation.impl;
using strange.extensions.pool.api;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RalveZa
{
  public class PveMapNodeView : View
  {
    [Inject] public IAudioService audioService { get; set; }


    [SerializeField] private UISprite m_nodeSprite;

    public string m_nodeID;

    public UISprite completionSprite;

    public GameObject selectionMarker;
    public GameObject lockMarker;

    /// <summary>
    /// The four colors are auto-properties, which Unity does not serialize, so they hold only what
    /// is assigned at runtime.
    /// </summary>
    public Color completedColor
    {
      get;
      set;
    }

    public Color selectedColor
    {
      get;
      set;
    }

    public Color unlockedColor
    {
      get;
      set;
    }

    public Color lockedColor
    {
      get;
      set;
    }

    public void PlayClickedSound()
    {
      audioService.PlayFX("Sounds/ui/solo_beeps_02");
    }

    public void SetCompleteColor()
    {
      m_nodeSprite.color = completedColor;
      selectionMarker.SetActive(false);
      lockMarker.SetActive(false);
    }

    public void SetSelectedColor()
    {
      m_nodeSprite.color = this.selectedColor;
      selectionMarker.SetActive(true);
      lockMarker.SetActive(false);
    }

    public void SetUnlockedColor()
    {
      m_nodeSprite.color = unlockedColor;
      selectionMarker.SetActive(false);
      lockMarker.SetActive(false);
    }

    public void SetLockedColor()
    {
      m_nodeSprite.color = lockedColor;
      selectionMarker.SetActive(false);
      lockMarker.SetActive(true);
    }
  }
}
