using System;

public static class Form
{
	public static short[] m_st = new short[0];
	public static sbyte[] m_DD = new sbyte[0];
	public static short[] m_ari = new short[0];
	public static long[] m_arp = new long[0];
	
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
	
	public static int getDD(int fo, int t)
	{
		throw new NotImplementedException();
	}
	
	public static int[] searchIndex(int y, int x)
	{
		throw new NotImplementedException();
	}
	
	public static int add(int st)
	{
		throw new NotImplementedException();
	}
}
