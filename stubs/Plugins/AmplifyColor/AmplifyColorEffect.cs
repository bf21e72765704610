// Plain stand-in for Amplify Color's AmplifyColorEffect (global namespace): no rendering here, so the colour-grading effect is a component that does nothing.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
}
