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
	
	// an empty 128 x 128 map with land values and the given fund (no createMap)
	public static MainCanvas map(long fund)
	{
		MainCanvas cv = Fixture.canvas();
		cv.setMapSize(128, 128);
		Block.init(Sub.m_iBY * Sub.m_iBX);
		cv.m_la[1] = fund;
		return cv;
	}
	
	// rail cursor at (ty,tx), start at (fz,fy,fx), slope prm, confirm
	public static void lay(MainCanvas cv, int fz, int fy, int fx, int ty, int tx, int prm = 32767)
	{
		cv.m_iCmdPrm = prm;
		cv.m_iFZ = cv.m_sdwa[12] = fz;
		cv.m_iFY = fy;
		cv.m_iFX = fx;
		cv.m_sdwa[13] = ty;
		cv.m_sdwa[14] = tx;
		cv.constructRail();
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
