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
	
	// one drawing surface for all tests: a System.Drawing.Graphics must not outlive its Bitmap (libgdiplus crashes)
	static readonly System.Drawing.Bitmap s_bmp = new System.Drawing.Bitmap(640, 480);
	static readonly System.Drawing.Graphics s_gr = System.Drawing.Graphics.FromImage(s_bmp);
	
	public static System.Drawing.Bitmap surface(MainCanvas cv)
	{
		s_gr.Clear(System.Drawing.Color.Black);
		cv.m_g = cv.m_tug.m_g = new Graphics(s_gr);
		return s_bmp;
	}
}
