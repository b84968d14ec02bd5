using System;

public static class Heisoku
{
	public static short[] m_ti = new short[0];
	public static short[] m_si0 = new short[0];
	public static short[] m_si1 = new short[0];
	
	public static void resize(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int size()
	{
		throw new NotImplementedException();
	}
	
	public static byte isValid(int h)
	{
		throw new NotImplementedException();
	}
	
	public static void rebuild()
	{
		throw new NotImplementedException();
	}
	
	public static void renewSignal()
	{
		throw new NotImplementedException();
	}
	
	public static void addRail(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		throw new NotImplementedException();
	}
	
	public static void checkSignalAntennaHeisoku(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static byte addSignalAntennaHeisoku(int z, int y, int x, int t)
	{
		throw new NotImplementedException();
	}
	
	public static byte eraseSignalAntennaHeisoku(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static void division(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int addFoBuild(int ri, int fz, int fy, int fx, int tz, int ty, int tx, int si, int ym)
	{
		throw new NotImplementedException();
	}
	
	public static void removeFoBuild(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		throw new NotImplementedException();
	}
	
	public static byte removeFoBuild_rail(int k)
	{
		throw new NotImplementedException();
	}
}
