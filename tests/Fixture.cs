using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game canvas without a window, as Program.cs joins it (the static tables are shared, so tests run one by one).
public static class Fixture
{
	public static MainCanvas canvas(int w = 640, int h = 480)
	{
		DJFont.m_iScr = 0;
		MainCanvas cv = new MainCanvas();
		cv.setSize(w, h);
		cv.initKey();
		cv.initFont();
		TUWnd2.m_tug = cv.m_tug;
		return cv;
	}
}
