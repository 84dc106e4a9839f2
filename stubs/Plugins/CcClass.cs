// Stand-in for the rewarded-video service plug-in (CcClass): plays no video, reports it shown and finished, and calls the code back.
using System;

public static class CcClass
{
	public static void post_show_video(Action onFinished, int type)
	{
		Console.WriteLine("ad: rewarded video shown");
		Console.WriteLine("ad: rewarded video finished");
		if (onFinished != null) onFinished();
	}
}
