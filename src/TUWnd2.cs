using System;

public static class TUWnd2
{
	public static int[] m_ia2Pos = new int[0];
	public static TUGrph m_tug;
	public static void init()
	{
		throw new NotImplementedException();
	}
	
	public static void put(int wnd)
	{
		throw new NotImplementedException();
	}
	
	public static void setPos(int wnd, int row)
	{
		throw new NotImplementedException();
	}
	
	public static void cmdDown(int wnd)
	{
		throw new NotImplementedException();
	}
	
	public static void cmdUp(int wnd)
	{
		throw new NotImplementedException();
	}
	
	public static int cmdSet(int wnd, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static void beginFrame()
	{
		throw new NotImplementedException();
	}
	
	public static int hit(int y, int x)
	{
		throw new NotImplementedException();
	}
}
