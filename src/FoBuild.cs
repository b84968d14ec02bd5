using System;

public static class FoBuild
{
	public static short[] m_fo = new short[0];
	public static short[] m_ri = new short[0];
	public static short[] m_fz = new short[0];
	public static int[] m_fy = new int[0];
	public static int[] m_fx = new int[0];
	public static short[] m_tz = new short[0];
	public static int[] m_ty = new int[0];
	public static int[] m_tx = new int[0];
	public static short[] m_gym = new short[0];
	
	public static void resize(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int size()
	{
		throw new NotImplementedException();
	}
	
	public static byte isValid(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int getCost(int b)
	{
		throw new NotImplementedException();
	}
	
	public static int getFormTotalLength(int fo)
	{
		throw new NotImplementedException();
	}
	
	public static long getFormTotalLength_um(int fo)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAllM_main(int my, int mx, int zlo, int zhi)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAll_RYX(int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int add(int ri, int fz, int fy, int fx, int tz, int ty, int tx, int si, int ym)
	{
		throw new NotImplementedException();
	}
	
	public static void erase(int b)
	{
		throw new NotImplementedException();
	}
}
