/*
 * Swaps a skinned mesh for a baked static copy while the animator's layer 0 state is named idle,
 * and swaps back otherwise. The first idle LateUpdate without a baked mesh calls Init. Init waits
 * 0.2 seconds in a coroutine, then adds a MeshFilter and a hidden MeshRenderer holding the baked
 * pose. OnDisable restores the skinned renderer.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa
{
public class UnitFreezeWhenIdle : MonoBehaviour {
	private SkinnedMeshRenderer skinner;

	public Animator unitAnimator;

	private MeshFilter filter;
	private MeshRenderer meshRenderer;

	private bool isInitializing;

	public void Init()
	{	
		// Prevents a second bake coroutine, since LateUpdate calls Init on every idle frame until
		// the filter exists.
		if (isInitializing) return;
		isInitializing = true;

		skinner = GetComponent<SkinnedMeshRenderer>();

		StartCoroutine(WaitThenBake());
	}

	IEnumerator WaitThenBake()
	{
		yield return new WaitForSeconds(0.2f);

		if (skinner != null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
            // The pose is captured once, 0.2 seconds after idle was first seen, and reused for
            // every later idle period.
            skinner.BakeMesh(filter.mesh);
            meshRenderer.castShadows = skinner.castShadows;
            meshRenderer.receiveShadows = skinner.receiveShadows;
            meshRenderer.material = skinner.material;
			meshRenderer.enabled = false;
		}
	}

	void OnDisable()
	{
		if (skinner != null && filter != null && filter.mesh != null)
		{
			skinner.enabled = true;
			meshRenderer.enabled = false;
		}
	}

   
    //My hack to frezz the unit is a piece of shit but feel more convenient cince we cannot change the source code of everything

	void LateUpdate () {

	    if (unitAnimator == null)
        {
            return;
        }
        
		if(unitAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
		{
		    if (filter == null)
            {
                Init();
            }
            else if (skinner != null && filter.mesh != null)
			{
				skinner.enabled = false;
				meshRenderer.enabled = true;
            }
		}
		else
		{  
			if (skinner != null && filter != null && filter.mesh != null)
			{
                skinner.enabled = true;
				meshRenderer.enabled = false;
			}
		}

        

	}
}
}
