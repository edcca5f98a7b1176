// Stand-in for the Unity ads service: no ad is fetched and nothing is paid for.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Whether an ad is ready, set by the host or a test.
		public static bool ready = true;

		// How a shown ad ends, set by a test.
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady() => ready;

		public static void Show(string placementId, ShowOptions showOptions = null)
		{
			Console.WriteLine("ad: " + placementId);
			showOptions?.resultCallback?.Invoke(result);
		}

		public static class Banner
		{
			public static void Show(string placementId) => Console.WriteLine("banner: " + placementId);
		}
	}
}
