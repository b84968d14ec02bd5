using System;

public static class Road
{
	public static short[] m_sb = new short[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	public static sbyte[] m_vy = new sbyte[0];
	public static sbyte[] m_vx = new sbyte[0];
	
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
	
	public static int add(int sb, int my, int mx, int vy, int vx)
	{
		throw new NotImplementedException();
	}
	
	public static void advance(int i)
	{
		throw new NotImplementedException();
	}
	
	public static void erase(int i)
	{
		throw new NotImplementedException();
	}
}
