/*
 * Holds one row per car across all trains in parallel arrays: owning train (-1 when free), rail
 * reference (-1 when unplaced), distance in um, the ym value given when the car was added, and the
 * car's computed z, y and x. resize keeps existing rows and fills new ones with those free
 * defaults.
 */
using System;

public static class Train_rs
{
	public static short[] m_ac = new short[0];
	public static short[] m_ari = new short[0];
	public static long[] m_arp = new long[0];
	public static short[] m_gym = new short[0];
	public static int[] m_az = new int[0];
	public static int[] m_ay = new int[0];
	public static int[] m_ax = new int[0];
	
	public static void resize(int n)
	{
		Train_rs.m_ac = Train_rs.grow(Train_rs.m_ac, n, (short)-1);
		Train_rs.m_ari = Train_rs.grow(Train_rs.m_ari, n, (short)-1);
		Train_rs.m_arp = Train_rs.grow(Train_rs.m_arp, n, 0L);
		Train_rs.m_gym = Train_rs.grow(Train_rs.m_gym, n, (short)0);
		Train_rs.m_az = Train_rs.grow(Train_rs.m_az, n, 0);
		Train_rs.m_ay = Train_rs.grow(Train_rs.m_ay, n, 0);
		Train_rs.m_ax = Train_rs.grow(Train_rs.m_ax, n, 0);
	}
	
	// copy of a with n rows, new rows v (also used by Train)
	public static T[] grow<T>(T[] a, int n, T v)
	{
		// When n is below a.Length, the copy is truncated to n rows.
		T[] b = new T[n];
		for (int i = 0; i < n; i++)
		{
			b[i] = i < a.Length ? a[i] : v;
		}
		return b;
	}
}
