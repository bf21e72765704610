/*
 * Spawns a weather effect chosen by name and sizes and places it from the map size. One frame
 * later it parents the effect under this view, copies the view's layer to it, initialises its
 * preset and pre-warms its particles. Each call first destroys the previous effect, so at most one
 * effect spawned here remains.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
  public class WeatherView : View
  {
    enum WeatherType
    {
      Sandstorm,
      Rain,
      Snow,
      None
    }

    public WeatherViewPreset preset;
    public GameObject rainPreset;
    public GameObject snowPreset;
    public GameObject sandPreset;
    public GameObject currentWeather;
    public Light lightFill;
    public Light lightKey;
    public GameObject cameraGO;

    static Dictionary<string, int> bgt;

    public void StartWeatherEffect(string weather, MapVO mapVO)
    {
      // The old effect is destroyed even when the new name matches no weather.
      if (currentWeather != null)
      {
        Destroy(currentWeather);
      }

      GameObject weatherPreset;
      WeatherType weatherType;

      switch (weather)
      {
        // Unknown names, and null, spawn nothing.
        default:
          weatherPreset = null;
          weatherType = WeatherType.None;
          break;

        case "sandstorm":
          weatherPreset = sandPreset;
          weatherType = WeatherType.Sandstorm;
          break;

        case "rain":
          weatherPreset = rainPreset;
          weatherType = WeatherType.Rain;
          break;

        case "snow":
          weatherPreset = snowPreset;
          weatherType = WeatherType.Snow;
          break;
      }

      if (weatherPreset != null)
      {
        currentWeather = (GameObject)Instantiate(weatherPreset);

        if (weatherType == WeatherType.Sandstorm) //for just one way
        {
          // Sandstorm sits low at the map's far x edge and spans the depth. A 10 by 8 map gives
          // position (10, 1, -4) and z scale 10.
          currentWeather.transform.position = new Vector3(mapVO.size.x, 1f, -mapVO.size.y * 0.5f); //low + edgecase for x
          currentWeather.transform.localScale = new Vector3(1f, 1f, mapVO.size.y + 2f); //big
        }
        else
        {
          // Other weather sits high and centred on x, with rain shifted +4. Rain on a 10 by 8 map
          // gives position (9, 9, -4) and scale (12, 1, 10).
          float weatherX = mapVO.size.x * 0.5f; //don't ask, just positioning weather, as there is no definition and level dependencies case
          if (weatherType == WeatherType.Rain)
          {
            weatherX += 4f;
          }
          currentWeather.transform.position = new Vector3(weatherX, 9f, -mapVO.size.y * 0.5f); //high
          currentWeather.transform.localScale = new Vector3(mapVO.size.x + 2f, 1f, mapVO.size.y + 2f); //big
        }
        StartCoroutine(InitPreset());
      }
    }

    public IEnumerator InitPreset()
    {
      // Waits one frame before reading the preset and reparenting the spawned effect.
      yield return null;

      preset = currentWeather.GetComponent<WeatherViewPreset>();
      currentWeather.transform.parent = transform;

      GameObjectUtil.SetLayerRecursive(currentWeather, gameObject.layer);
      preset.Init();

      ParticleSystem[] ParticleSystems = currentWeather.GetComponentsInChildren<ParticleSystem>();
      foreach (ParticleSystem ps in ParticleSystems)
      {
        // Advances each particle system by 5 seconds, so the effect starts already full, then
        // plays it.
        ps.Simulate(5);
        ps.Play();
      }
    }
  }
}
