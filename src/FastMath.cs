/*
 * Degree-based sine, cosine and square root returning floats.
 */
using System;

public static class FastMath
{
	public static float sin(int deg)
	{
		// % 360 keeps the sign, so -90 stays -90, which still gives the right value.
		return (float)Math.Sin(deg % 360 * Math.PI / 180);
	}
	
	public static float cos(int deg)
	{
		return (float)Math.Cos(deg % 360 * Math.PI / 180);
	}
	
	public static float sqrt(int v)
	{
		return (float)Math.Sqrt(v);
	}
}
