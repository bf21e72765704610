/*
 * Runs a short-lived effect: on Start a coroutine waits 1.2 seconds, stops the flash and trail
 * particle systems, then deactivates its own GameObject. A second coroutine drives four split
 * pieces outward at random velocities that shrink each frame, and after 0.7 seconds hides the
 * pieces and the object. All movement and timing happen inside coroutines on this behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class selfkill : View
	{
        public ParticleSystem mainFlash;
        public ParticleSystem mainTrail;
        public GameObject split1;
        public GameObject split2;
        public GameObject split3;
        public GameObject split4;

        /// <summary>
        /// Start runs once per instance, so enabling the object again later does not restart the
        /// timer.
        /// </summary>
        protected override void Start()
        {
            StartCoroutine(explodeMidAir());
        }

        IEnumerator explodeMidAir()
        {
            // WaitForSeconds counts scaled time, so lowering Time.timeScale delays the stop.
            yield return new WaitForSeconds(1.2f);
            mainFlash.Stop();
            mainTrail.Stop();
            gameObject.SetActive(false);
        }

        IEnumerator SplitUp()
        {
            float cummutime = 0;
            float totTime = 0.7f;
            float initV = 0.2f;

            Vector3 damper = new Vector3(0.9f, 0.9f, 0.9f);

            // Each axis gets a random step in [-0.2, 0.2] units per frame, not per second.
            Vector3 v1 = new Vector3(initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f));
            Vector3 v2 = new Vector3(initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f));
            Vector3 v3 = new Vector3(initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f));
            Vector3 v4 = new Vector3(initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f), initV * UnityEngine.Random.Range(-1.0f, 1.0f));

            // Ends once summed frame times reach 0.7 s; at 60 fps that is about 42 frames.
            while (cummutime < totTime)
            {
                cummutime += Time.deltaTime;

                split1.transform.position += v1;
                split2.transform.position += v2;
                split3.transform.position += v3;
                split4.transform.position += v4;
                
                // Scaling by 0.9 each frame caps total travel per axis at ten times the first
                // step, so under 2 units.
                v1 = Vector3.Scale(v1, damper);
                v2 = Vector3.Scale(v2, damper);
                v3 = Vector3.Scale(v3, damper);
                v4 = Vector3.Scale(v4, damper);

                yield return new WaitForEndOfFrame();
            }

            split1.SetActive(false);
            split2.SetActive(false);
            split3.SetActive(false);
            split4.SetActive(false);

            gameObject.SetActive(false);

            yield return null;
        }
    }
}
