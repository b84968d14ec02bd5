using System;

public static class StBuild
{
	public static short[] m_st = new short[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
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
	
	public static int getCost()
	{
		throw new NotImplementedException();
	}
}
