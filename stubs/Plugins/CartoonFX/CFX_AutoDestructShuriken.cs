// Plain stand-in for Cartoon FX's CFX_AutoDestructShuriken (global namespace): destroys its GameObject once the effect's particle systems (its own and its children's) are no longer alive.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	private void Update()
	{
		ParticleSystem system = GetComponent<ParticleSystem>();
		if (system == null || !system.IsAlive(true))
		{
			Destroy(gameObject);
		}
	}
}
