using System;

public static class TUJLib
{
	
	public static int getGCD(int a, int b)
	{
		throw new NotImplementedException();
	}
	
	public static int getAngleYX360(int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int diffAngle90(int a, int b)
	{
		throw new NotImplementedException();
	}
	
	public static int getLength(int fy, int fx, int ty, int tx)
	{
		throw new NotImplementedException();
	}
	
	public static int getLength(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		throw new NotImplementedException();
	}
	
	public static long sqrt_sqw(long v)
	{
		throw new NotImplementedException();
	}
	
	public static float sqrt_f(float v)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getVector_Len(int y, int x, int len)
	{
		throw new NotImplementedException();
	}
	
	public static int searchIndex2(int[] a, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int[] arrayadd(int[] a, int v)
	{
		throw new NotImplementedException();
	}
	
	public static int[] arrayadd(int[] a, int[] b)
	{
		throw new NotImplementedException();
	}
	
	public static int[] arrayresize(int[] a, int n)
	{
		throw new NotImplementedException();
	}
	
	public static int[] eraseRepeatN(int[] a, int n)
	{
		throw new NotImplementedException();
	}
}
