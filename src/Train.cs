using System;

public static class Train
{
	public static short m_max;
	public static short[] m_n = new short[0];
	public static sbyte[] m_rc = new sbyte[0];
	public static short[] m_rs = new short[0];
	public static short[] m_re = new short[0];
	public static short[] m_NF = new short[0];
	public static long[] m_NP = new long[0];
	public static int[] m_SP = new int[0];
	public static short[] m_aSS = new short[0];
	public static short[] m_aPaH = new short[0];
	public static short[] m_aPaO = new short[0];
	public static long[] m_aMS = new long[0];
	public static sbyte[] m_Typ = new sbyte[0];
	public static int[] m_Clr = new int[0];
	public static long[] m_IncomeD = new long[0];
	public static long[] m_IncomeM = new long[0];
	public static long[] m_IncomeY = new long[0];
	
	public static void resize(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int size()
	{
		throw new NotImplementedException();
	}
	
	public static int add(int n, int typ, int clr, int rc, int ym)
	{
		throw new NotImplementedException();
	}
	
	public static void sell(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int getValue(int n, int ym)
	{
		throw new NotImplementedException();
	}
	
	public static byte isArrange(int i)
	{
		throw new NotImplementedException();
	}
	
	public static byte isElevated(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int getRI(int i, int c)
	{
		throw new NotImplementedException();
	}
	
	public static int getRY(int i, int c)
	{
		throw new NotImplementedException();
	}
	
	public static int getRX(int i, int c)
	{
		throw new NotImplementedException();
	}
	
	public static int getRCY(int i, int c)
	{
		throw new NotImplementedException();
	}
	
	public static int getRCX(int i, int c)
	{
		throw new NotImplementedException();
	}
	
	public static int getMaxSP_km(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int getMaxSP_um(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int getAcceleration(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int length_cm(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int getCapacity(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int getTakeP(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int getTakeRate(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int searchTakeIndex(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int searchStIndex(int n)
	{
		throw new NotImplementedException();
	}
	
	public static void arrive(int i, int t, int fo)
	{
		throw new NotImplementedException();
	}
	
	public static void leave(int i, int t)
	{
		throw new NotImplementedException();
	}
	
	public static void renewRZYX()
	{
		throw new NotImplementedException();
	}
	
	public static void renewHeisoku()
	{
		throw new NotImplementedException();
	}
	
	public static void setNonPlacement_Rail(int[] a)
	{
		throw new NotImplementedException();
	}
	
	public static byte isOnTheWay(int i)
	{
		throw new NotImplementedException();
	}
	
	public static byte advance(int i, long dist)
	{
		throw new NotImplementedException();
	}
	
	public static int researchNextCount(int ms)
	{
		throw new NotImplementedException();
	}
	
	public static void moveRail(int ti, int r)
	{
		throw new NotImplementedException();
	}
	
	public static void reverse(int i, int mode)
	{
		throw new NotImplementedException();
	}
	
	public static void searchForm(int i)
	{
		throw new NotImplementedException();
	}
	
	public static byte arrange(int t, int z, int y, int x, int vy, int vx)
	{
		throw new NotImplementedException();
	}
}
