/*
 * Starts the Unity Analytics SDK with a fixed app id when this component starts.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour
{
	private void Start ()
	{
        UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_APP_ID");
	}
}
