using System;

public static class FastMath
{
	
	public static float sin(int deg)
	{
		throw new NotImplementedException();
	}
	
	public static float cos(int deg)
	{
		throw new NotImplementedException();
	}
	
	public static float sqrt(int v)
	{
		throw new NotImplementedException();
	}
}
