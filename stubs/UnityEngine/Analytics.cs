// Stand-in for the Unity analytics service: there is none here, so it only says that it started.
namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId)
		{
			Debug.Log("Analytics started for app " + appId);
		}
	}
}
