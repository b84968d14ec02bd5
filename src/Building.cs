using System;

public static class Building
{
	public static sbyte[] m_type = new sbyte[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	public static int[] m_id = new int[0];
	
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
	
	public static int add(int my, int mx, int t, int id)
	{
		throw new NotImplementedException();
	}
	
	public static void add_main(int my, int mx, int t, int id, int a)
	{
		throw new NotImplementedException();
	}
}
