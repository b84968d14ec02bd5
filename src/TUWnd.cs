using System;

public static class TUWnd
{
	public static int[] m_iaX = new int[0];
	public static int[] m_iaY = new int[0];
	public static int[] m_iaW = new int[0];
	public static int[] m_iaH = new int[0];
	public static int[] m_iaBC = new int[0];
	public static int[][] m_ia2Text = new int[0][];
	public static int m_iCount;
	public static int getText(int wnd, int row)
	{
		throw new NotImplementedException();
	}
	
	public static void swapTextColor(int wnd, int row)
	{
		throw new NotImplementedException();
	}
	
	public static void setTextFC(int wnd, int row, int rgb)
	{
		throw new NotImplementedException();
	}
	
	public static void setTextX(int wnd, int row, int x)
	{
		throw new NotImplementedException();
	}
	
	public static void setString(int wnd, int row, J_String s)
	{
		throw new NotImplementedException();
	}
	
	public static void zg(int wnd, int row, J_String s)
	{
		throw new NotImplementedException();
	}
	
	public static int add(int x, int y, int w, int h, int bc)
	{
		throw new NotImplementedException();
	}
	
	public static int addText(int wnd, J_String s)
	{
		throw new NotImplementedException();
	}
	
	public static int addText(int wnd, J_String s, int x, int y)
	{
		throw new NotImplementedException();
	}
	
	public static void setTextY(int wnd, int row, int y)
	{
		throw new NotImplementedException();
	}
	
	public static int getTextCount(int wnd)
	{
		throw new NotImplementedException();
	}
	
	public static void setTextCount(int wnd, int n)
	{
		throw new NotImplementedException();
	}
}
