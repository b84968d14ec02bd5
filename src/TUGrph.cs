using System;

public class TUGrph
{
	public Graphics m_g = new Graphics();
	public DJFont m_font;
	public int m_iColor;
	public void setColor(int rgb)
	{
		throw new NotImplementedException();
	}
	
	public void setFont(DJFont f)
	{
		throw new NotImplementedException();
	}
	
	public void zf(J_String s, int x, int y, int w, int h, int fc, int bc)
	{
		throw new NotImplementedException();
	}
	
	public void drawLineD(int x1, int y1, int x2, int y2, int w)
	{
		throw new NotImplementedException();
	}
}
