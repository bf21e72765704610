/*
 * Keeps the render queue of the renderers under this object one step in front of or behind an NGUI
 * widget's draw call. It falls back to customQueue when there is no widget or draw call. It also
 * runs in edit mode.
 */
using UnityEngine;

namespace RalveZa
{
  [ExecuteInEditMode]
  public class RenderQueueModifier : MonoBehaviour
  {
    public UIWidget targetWidget;
    public RenderType renderType;
    public int customQueue = 3000;

    private Renderer[] _renderers;
    private int _lastQueue;

    public enum RenderType
    {
      FRONT,
      BACK
    }

    void Awake()
    {
      // Renderers are gathered once, so children added later are not updated.
      _renderers = GetComponentsInChildren<Renderer>();
    }

    void FixedUpdate()
    {
      int queue = customQueue;
      if (targetWidget != null && targetWidget.drawCall != null)
      {
        queue = targetWidget.drawCall.renderQueue;
        // A draw call queue of 3000 gives 3001 for FRONT and 2999 for BACK.
        queue += renderType == RenderType.FRONT ? 1 : -1;
      }

      // Materials are written only when the queue changes. _lastQueue starts at 0, so the first
      // pass writes unless the queue is 0.
      if (_lastQueue != queue)
      {
        _lastQueue = queue;
        foreach (Renderer r in _renderers)
        {
          // In play mode the per-renderer material is changed, and in edit mode the shared
          // material asset is changed.
          if (Application.isPlaying)
          {
            if (r.material != null)
              r.material.renderQueue = _lastQueue;
          }
          else
          {
            if (r.sharedMaterial != null)
              r.sharedMaterial.renderQueue = _lastQueue;
          }
        }
      }
    }
  }
}
