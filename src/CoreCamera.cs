using UnityEngine;

namespace RalveZa {
  public class CoreCamera {

    /// <summary>
    /// Cached after the first lookup, so the scene search runs only once while the camera lives.
    /// </summary>
    private static Camera _uiCamera;
    public static Camera uiCamera {
      get {

        // Unity also treats a destroyed camera as null, so the lookup runs again after one is
        // destroyed.
        if(_uiCamera == null) {                   // If we don't have a reference...
          _uiCamera = GameObject.Find("core.uiCamera").camera; // Find the object we need..
        }

        return _uiCamera;

      } // of get {
    } // of uiCamera property

    public static Camera ui {
      get {
        return uiCamera;
      }
    }

  } // of CoreCamera public class
} // of RalveZa namespace
