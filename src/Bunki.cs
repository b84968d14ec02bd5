/*
 * Keeps points in fixed-size parallel arrays set up by init, where m_y of -1 marks a free entry
 * and add gives -1 once every entry is in use. Each point owns 18 bytes of m_sbaDia, 144 bits for
 * the 144 slots of a day, which isStraight reads. add also stores the mesh cell lying 50 units
 * from the point along direction d, which searchIndex and removeM look up.
 */
using System;
using System.Collections.Generic;

public static class Bunki
{
	public static sbyte[] m_sbaDia = new sbyte[0];
	public static short[] m_z = new short[0];
	public static int[] m_y = new int[0];
	public static int[] m_x = new int[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	
	public static void init(int n)
	{
		m_sbaDia = new sbyte[18 * n];
		m_z = new short[n];
		m_y = new int[n];
		m_x = new int[n];
		m_my = new short[n];
		m_mx = new short[n];
		for (int i = 0; i < n; i++)
		{
			m_y[i] = -1;
		}
	}
	
	public static int addIndex()
	{
		return Array.FindIndex(m_y, v => v < 0);
	}
	
	public static int add(int z, int y, int x, int d)
	{
		int i = addIndex();
		if (i < 0)
		{
			return -1;
		}
		Array.Clear(m_sbaDia, i * 18, 18);
		m_z[i] = (short)z;
		m_y[i] = y;
		m_x[i] = x;
		// With y = 1230 and d = 90, sin gives 1, so 1280 / 100 floors to mesh 12; Math.Floor also
		// rounds negative values down.
		m_my[i] = (short)Math.Floor((y + Math.Round(50 * FastMath.sin(d))) / 100);
		m_mx[i] = (short)Math.Floor((x + Math.Round(50 * FastMath.cos(d))) / 100);
		return i;
	}
	
	/// <summary>
	/// Gives 1 only where rails meet at (z, y, x) with no point there yet, at least two rail
	/// directions lead away, d equals none of them and lies within 30 degrees of one.
	/// </summary>
	public static byte isSet(int z, int y, int x, int d, int a, int b)
	{
		int[] ks = Rail.getAll_RZYX(z, y, x);
		if (search(z, y, x) >= 0 || ks == null)
		{
			return 0;
		}
		List<int> l = new List<int>();
		foreach (int k in ks)
		{
			// For each rail end that is not at (y, x) one angle is collected, the from end being
			// asked for with bit 16384 set.
			if (Rail.m_iTY[k] != y || Rail.m_iTX[k] != x)
			{
				l.Add(Rail.getAngleYX360(k));
			}
			if (Rail.m_iFY[k] != y || Rail.m_iFX[k] != x)
			{
				l.Add(Rail.getAngleYX360(k | 16384));
			}
		}
		if (l.Count < 2 || l.Contains(d))
		{
			return 0;
		}
		// m starts at 90, the largest value compared, so with no nearby direction the 30-degree
		// test fails.
		int m = 90;
		foreach (int v in l)
		{
			m = Math.Min(m, TUJLib.diffAngle90(d, v));
		}
		return (byte)(m <= 30 ? 1 : 0);
	}
	
	public static byte isStraight(int[] zyx, int t)
	{
		int i = search(zyx[0], zyx[1], zyx[2]);
		// Byte t/8, bit t%8: slot 10 reads bit 2 of byte 1. Gives 1 when there is no point here or
		// the bit is clear.
		return (byte)(i < 0 || (m_sbaDia[i * 18 + t / 8] >> t % 8 & 1) == 0 ? 1 : 0);
	}
	
	public static int searchIndex(int my, int mx)
	{
		for (int i = 0; i < m_y.Length; i++)
		{
			if (m_y[i] >= 0 && m_my[i] == my && m_mx[i] == mx)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// be nonzero selects elevated points (z &gt; 0), zero selects ground points.
	/// </summary>
	public static void removeM(int my, int mx, int be)
	{
		for (int i = 0; i < m_y.Length; i++)
		{
			if (m_y[i] >= 0 && m_my[i] == my && m_mx[i] == mx && m_z[i] > 0 == (be != 0))
			{
				erase(i);
			}
		}
	}
	
	public static int search(int z, int y, int x)
	{
		for (int i = 0; i < m_y.Length; i++)
		{
			if (m_y[i] == y && m_x[i] == x && m_z[i] == z)
			{
				return i;
			}
		}
		return -1;
	}
	
	public static void erase(int i)
	{
		if (i >= 0)
		{
			m_y[i] = -1;
			Array.Clear(m_sbaDia, i * 18, 18);
		}
	}
}
