// Plain stand-in for the Chartboost SDK's Chartboost component (ChartboostSDK): ads are not rebuilt; the component the game adds does nothing.
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour
	{
	}
}
