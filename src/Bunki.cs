using System;

public static class Bunki
{
	public static sbyte[] m_sbaDia = new sbyte[0];
	public static short[] m_z = new short[0];
	public static int[] m_y = new int[0];
	public static int[] m_x = new int[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	
	public static void init(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int addIndex()
	{
		throw new NotImplementedException();
	}
	
	public static int add(int z, int y, int x, int d)
	{
		throw new NotImplementedException();
	}
	
	public static byte isSet(int z, int y, int x, int d, int a, int b)
	{
		throw new NotImplementedException();
	}
	
	public static byte isStraight(int[] zyx, int t)
	{
		throw new NotImplementedException();
	}
	
	public static int searchIndex(int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static void removeM(int my, int mx, int be)
	{
		throw new NotImplementedException();
	}
}
