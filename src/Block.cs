using System;

public static class Block
{
	public static short[] m_sw = new short[0];
	public static int[] m_iHP = new int[0];
	public static int[] m_iOP = new int[0];
	public static int[] m_iHOut8 = new int[0];
	public static int[] m_iOOut8 = new int[0];
	
	public static void init(int n)
	{
		throw new NotImplementedException();
	}
	
	public static void init_ns(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int getLandValue(int b)
	{
		throw new NotImplementedException();
	}
	
	public static void setLandValue(int b, int v)
	{
		throw new NotImplementedException();
	}
	
	public static void orLandValue(int b, int v)
	{
		throw new NotImplementedException();
	}
	
	public static void addHP(int by, int bx, int a)
	{
		throw new NotImplementedException();
	}
	
	public static void addOP(int by, int bx, int a)
	{
		throw new NotImplementedException();
	}
	
	public static int resHInRest(int by, int bx)
	{
		throw new NotImplementedException();
	}
	
	public static int resOInRest(int by, int bx)
	{
		throw new NotImplementedException();
	}
	
	public static void addHIn(int by, int bx, int n)
	{
		throw new NotImplementedException();
	}
	
	public static void addOIn(int by, int bx, int n)
	{
		throw new NotImplementedException();
	}
	
	public static int getHIn(int by, int bx)
	{
		throw new NotImplementedException();
	}
	
	public static int getOIn(int by, int bx)
	{
		throw new NotImplementedException();
	}
	
	public static void restore()
	{
		throw new NotImplementedException();
	}
	
	public static int takeOut(int by, int bx, int t, int l)
	{
		throw new NotImplementedException();
	}
}
