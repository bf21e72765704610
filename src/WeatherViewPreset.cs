/*
 * Holds the key and fill colours, a crossfade material and two lights for a weather prefab.
 * WeatherView reads it after spawning and calls Init.
 */
using UnityEngine;

namespace RalveZa
{
  public class WeatherViewPreset : strange.extensions.mediation.impl.View
  {
    public Color keyColor;
    public Color fillColor;
    public Material crossfadeMaterial;
    public Light key;
    public Light fill;

    public void Init()
    {
    }
  }
}
