using System;

public static class Rail
{
	public static short[] m_iFZ = new short[0];
	public static int[] m_iFY = new int[0];
	public static int[] m_iFX = new int[0];
	public static short[] m_iTZ = new short[0];
	public static int[] m_iTY = new int[0];
	public static int[] m_iTX = new int[0];
	public static short[] m_iHS = new short[0];
	public static short[] m_iSS = new short[0];
	public static short[] m_iSE = new short[0];
	
	public static void resize(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int size()
	{
		throw new NotImplementedException();
	}
	
	public static byte isValid(int k)
	{
		throw new NotImplementedException();
	}
	
	public static byte isElevated(int k)
	{
		throw new NotImplementedException();
	}
	
	public static int getZ(int k, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getEndZYX(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getStartRYX(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int getAngleYX360(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int getAngle(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int getVectorY(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int getVectorX(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int diffAngleYX360(int w, int v, int r)
	{
		throw new NotImplementedException();
	}
	
	public static int getSignal(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAll_RZYX(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int[] searchRailEnd(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAll_StartEnd(int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAllDVYX(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAllDVYX(int r)
	{
		throw new NotImplementedException();
	}
	
	public static int searchIndex(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAllM(int my, int mx, int lo, int hi)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getAllM_main(int my, int mx, int lo, int hi)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getCrossM(int k, int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static int getConnect(int r, int n)
	{
		throw new NotImplementedException();
	}
	
	public static byte isStopForm(int fo)
	{
		throw new NotImplementedException();
	}
	
	public static void division(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static void erase(int k)
	{
		throw new NotImplementedException();
	}
	
	public static int add(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		throw new NotImplementedException();
	}
}
