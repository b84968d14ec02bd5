using System;

public class Graphics
{
	public unsafe HDC__* m_hDC;
	public System.Drawing.Graphics m_gr;
	public Graphics() { }
	public Graphics(System.Drawing.Graphics g)
	{
		this.m_gr = g;
	}
	
	public void setColor(int rgb)
	{
		throw new NotImplementedException();
	}
	
	public void setFont(DJFont f)
	{
		throw new NotImplementedException();
	}
	
	public void fillRect(int x, int y, int w, int h)
	{
		throw new NotImplementedException();
	}
	
	public void drawRect(int x, int y, int w, int h)
	{
		throw new NotImplementedException();
	}
	
	public void drawLine(int x1, int y1, int x2, int y2)
	{
		throw new NotImplementedException();
	}
	
	public void fillPolygon(int[] xs, int[] ys, int n)
	{
		throw new NotImplementedException();
	}
	
	public void drawString(J_String s, int x, int y)
	{
		throw new NotImplementedException();
	}
}
