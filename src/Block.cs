/*
 * Holds per-block figures on the grid of Sub.m_iBY by Sub.m_iBX blocks, stored row-major. m_sw
 * packs three shorts per block: the land value, then the amounts taken in for houses and for
 * offices. m_iHP and m_iOP set both how much a block can take in (48 per unit) and how much can be
 * taken out per period (16 per unit). restore runs the periodic decay of the in amounts and clears
 * the out counters.
 */
using System;

public static class Block
{
	public static short[] m_sw = new short[0];
	public static int[] m_iHP = new int[0];
	public static int[] m_iOP = new int[0];
	public static int[] m_iHOut8 = new int[0];
	public static int[] m_iOOut8 = new int[0];
	
	/// <summary>
	/// init sizes the saved m_sw; init_ns rebuilds only the counters and leaves m_sw as it is.
	/// </summary>
	public static void init(int n)
	{
		m_sw = new short[n * 3];
		init_ns(n);
	}
	
	public static void init_ns(int n)
	{
		m_iHP = new int[n];
		m_iOP = new int[n];
		m_iHOut8 = new int[n];
		m_iOOut8 = new int[n];
	}
	
	/// <summary>
	/// Gives -1 for a cell outside the grid; every y/x method checks it, while the land-value
	/// methods take a block index unchecked.
	/// </summary>
	static int idx(int by, int bx)
	{
		return (by < 0 || by >= Sub.m_iBY || bx < 0 || bx >= Sub.m_iBX) ? -1 : by * Sub.m_iBX + bx;
	}
	
	public static int getLandValue(int b)
	{
		return m_sw[b * 3];
	}
	
	public static void setLandValue(int b, int v)
	{
		m_sw[b * 3] = (short)v;
	}
	
	public static void orLandValue(int b, int v)
	{
		m_sw[b * 3] |= (short)v;
	}
	
	public static void addHP(int by, int bx, int a)
	{
		int b = idx(by, bx);
		if (b >= 0)
		{
			m_iHP[b] += a;
		}
	}
	
	public static void addOP(int by, int bx, int a)
	{
		int b = idx(by, bx);
		if (b >= 0)
		{
			m_iOP[b] += a;
		}
	}
	
	// t 0 houses, 1 offices
	static int rest(int by, int bx, int t)
	{
		int b = idx(by, bx);
		// Room left: HP 2 gives 96, and with 40 already in, rest is 56; it never goes below 0.
		return b < 0 ? 0 : Math.Max(0, (t == 0 ? m_iHP : m_iOP)[b] * 48 - m_sw[b * 3 + 1 + t]);
	}
	
	public static int resHInRest(int by, int bx)
	{
		return rest(by, bx, 0);
	}
	
	public static int resOInRest(int by, int bx)
	{
		return rest(by, bx, 1);
	}
	
	static void addIn(int by, int bx, int t, int n)
	{
		int b = idx(by, bx);
		if (b >= 0)
		{
			// Capped at 32767 so the short can't wrap past its maximum.
			m_sw[b * 3 + 1 + t] = (short)Math.Min(32767, m_sw[b * 3 + 1 + t] + n);
		}
	}
	
	public static void addHIn(int by, int bx, int n)
	{
		addIn(by, bx, 0, n);
	}
	
	public static void addOIn(int by, int bx, int n)
	{
		addIn(by, bx, 1, n);
	}
	
	public static int getHIn(int by, int bx)
	{
		int b = idx(by, bx);
		return b < 0 ? 0 : m_sw[b * 3 + 1];
	}
	
	public static int getOIn(int by, int bx)
	{
		int b = idx(by, bx);
		return b < 0 ? 0 : m_sw[b * 3 + 2];
	}
	
	public static void restore()
	{
		for (int b = 0; b < m_iHP.Length; b++)
		{
			// Each call lowers the in amount by c/24 rounded up, which is 2 per unit since c is a
			// multiple of 48, and never below -c; HP 3 gives c = 144, a drop of 6 and a floor of
			// -144.
			int c = m_iHP[b] * 48;
			m_sw[b * 3 + 1] = (short)Math.Max(-c, m_sw[b * 3 + 1] - (c + 23) / 24);
			c = m_iOP[b] * 48;
			m_sw[b * 3 + 2] = (short)Math.Max(-c, m_sw[b * 3 + 2] - (c + 23) / 24);
		}
		Array.Clear(m_iHOut8, 0, m_iHOut8.Length);
		Array.Clear(m_iOOut8, 0, m_iOOut8.Length);
	}
	
	public static int takeOut(int by, int bx, int t, int l)
	{
		int b = idx(by, bx);
		if (b < 0)
		{
			return 0;
		}
		// The allowance is 16 per unit minus what was taken since the last restore, and the call
		// takes a share of it divided by l + 1: HP 5 gives 80, 20 already taken leaves 60, and l =
		// 2 takes 20.
		int[] o = t == 0 ? m_iHOut8 : m_iOOut8;
		int a = (t == 0 ? m_iHP : m_iOP)[b] * 16 - o[b];
		if (a <= 0)
		{
			return 0;
		}
		a /= l + 1;
		o[b] += a;
		return a;
	}
}
