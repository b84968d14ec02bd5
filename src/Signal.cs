using System;

public static class Signal
{
	public static sbyte[] m_st = new sbyte[0];
	
	public static void resize(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int size()
	{
		throw new NotImplementedException();
	}
	
	public static byte isValid(int s)
	{
		throw new NotImplementedException();
	}
	
	public static int add()
	{
		throw new NotImplementedException();
	}
	
	public static void erase(int s)
	{
		throw new NotImplementedException();
	}
}
