/*
 * Supplies integer helpers for rail geometry: direction angles, exact square roots, GCD reduction
 * and growth of flat int arrays holding pairs or groups.
 */
using System;

public static class TUJLib
{
	public static int getGCD(int a, int b)
	{
		a = Math.Abs(a);
		b = Math.Abs(b);
		while (b != 0)
		{
			int t = a % b;
			a = b;
			b = t;
		}
		// Returns 1 when both inputs are 0, so dividing by the result never divides by zero. For
		// example, (-6,4) gives 2.
		return a == 0 ? 1 : a;
	}
	
	public static int getAngleYX360(int y, int x)
	{
		int g = getGCD(y, x);
		y /= g;
		x /= g;
		// Atan2 with y >= 0 yields 0..180, and flipping negative y by 180 makes the result 0..359.
		// For example, (-1,0) gives 90+180 = 270.
		if (y < 0 || (y == 0 && x < 0))
		{
			return (getAngleYX360(-y, -x) + 180) % 360;
		}
		return (int)Math.Round(Math.Atan2(y, x) * 180 / Math.PI);
	}
	
	public static int diffAngle90(int a, int b)
	{
		// The difference is taken modulo 180 and folded into 0..90. For example, 10 and 350 give
		// 160, which becomes 20.
		int d = Math.Abs(a - b) % 180;
		return d > 90 ? 180 - d : d;
	}
	
	public static int getLength(int fy, int fx, int ty, int tx)
	{
		return getLength(0, fy, fx, 0, ty, tx);
	}
	
	public static int getLength(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		long z = tz - fz, y = ty - fy, x = tx - fx;
		return (int)sqrt_sqw(z * z + y * y + x * x);
	}
	
	public static long sqrt_sqw(long v)
	{
		if (v <= 0)
		{
			return 0;
		}
		long r = (long)Math.Sqrt(v);
		// The two loops correct any rounding in Math.Sqrt, so the result is the exact floor, for
		// example 3 for 15.
		while (r * r > v)
		{
			r--;
		}
		while ((r + 1) * (r + 1) <= v)
		{
			r++;
		}
		return r;
	}
	
	public static float sqrt_f(float v)
	{
		return (float)Math.Sqrt(v);
	}
	
	public static int[] getVector_Len(int y, int x, int len)
	{
		double l = Math.Sqrt((double)y * y + (double)x * x);
		if (l == 0)
		{
			return new int[2];
		}
		return new int[] { (int)Math.Round(y * len / l), (int)Math.Round(x * len / l) };
	}
	
	public static int searchIndex2(int[] a, int y, int x)
	{
		for (int i = 0; i + 1 < a.Length; i += 2)
		{
			if (a[i] == y && a[i + 1] == x)
			{
				return i;
			}
		}
		// Returns -2, not -1, when the pair is absent, so callers test for >= 0.
		return -2;
	}
	
	public static int[] arrayadd(int[] a, int v)
	{
		return arrayadd(a, new int[] { v });
	}
	
	public static int[] arrayadd(int[] a, int[] b)
	{
		// Null inputs count as empty, and a new array is always returned.
		a = a ?? new int[0];
		b = b ?? new int[0];
		int[] r = arrayresize(a, a.Length + b.Length);
		b.CopyTo(r, a.Length);
		return r;
	}
	
	public static int[] arrayresize(int[] a, int n)
	{
		int[] r = new int[n];
		Array.Copy(a, r, Math.Min(n, a.Length));
		return r;
	}
	
	public static int[] eraseRepeatN(int[] a, int n)
	{
		int[] r = new int[0];
		// Keeps the first copy of each n-int group in order and drops a trailing partial group.
		// For example, n = 2 and [1,2,3,4,1,2,5] give [1,2,3,4].
		for (int i = 0; a != null && i + n <= a.Length; i += n)
		{
			int j = 0;
			while (j < r.Length && !sameN(r, j, a, i, n))
			{
				j += n;
			}
			if (j == r.Length)
			{
				int[] g = new int[n];
				Array.Copy(a, i, g, 0, n);
				r = arrayadd(r, g);
			}
		}
		return r;
	}
	
	private static bool sameN(int[] a, int i, int[] b, int j, int n)
	{
		for (int k = 0; k < n; k++)
		{
			if (a[i + k] != b[j + k])
			{
				return false;
			}
		}
		return true;
	}
}
