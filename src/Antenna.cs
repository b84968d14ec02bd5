using System;

public static class Antenna
{
	public static sbyte[] m_t = new sbyte[0];
	public static short[] m_z = new short[0];
	public static int[] m_y = new int[0];
	public static int[] m_x = new int[0];
	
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
	
	public static byte isElevated(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int add(int t, int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int search(int z, int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static void erase(int i)
	{
		throw new NotImplementedException();
	}
}
