// Stand-in for Unity Ads (UnityEngine.Advertisements): a rewarded video that finishes on a later frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized && !isShowing;
		}

		/// <summary>Plays the video: Finished on a later frame, or Failed when not ready (not initialized, or one is playing).</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			bool ready = IsReady(placementId);
			if (ready)
			{
				isShowing = true;
			}
			Engine.Post(() =>
			{
				if (ready)
				{
					isShowing = false;
				}
				options?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
			});
		}
	}
}
