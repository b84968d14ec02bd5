/*
 * Stores forms: each has a station in m_st (-1 marks a free slot), 144 diagram bytes in m_DD, one
 * per ten-minute slot of the day, and the values m_ari and m_arp. resize and add reset slots
 * through clear, which fills every diagram slot with 2.
 */
using System;

public static class Form
{
	public static short[] m_st = new short[0];
	public static sbyte[] m_DD = new sbyte[0];
	public static short[] m_ari = new short[0];
	public static long[] m_arp = new long[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_st, n);
		// m_DD grows by 144 entries per form, so form f owns indices f*144 to f*144+143.
		Array.Resize(ref m_DD, n * 144);
		Array.Resize(ref m_ari, n);
		Array.Resize(ref m_arp, n);
		for (; o < n; o++)
		{
			clear(o, -1);
		}
	}
	
	static void clear(int f, int st)
	{
		m_st[f] = (short)st;
		m_ari[f] = -1;
		m_arp[f] = 0L;
		// 2 counts as a departure in tickDia, so a new form starts departing in every slot.
		for (int t = 0; t < 144; t++)
		{
			m_DD[f * 144 + t] = 2;
		}
	}
	
	public static int size()
	{
		return m_st.Length;
	}
	
	public static byte isValid(int i)
	{
		return (byte)(m_st[i] >= 0 ? 1 : 0);
	}
	
	public static int getDD(int fo, int t)
	{
		return m_DD[fo * 144 + t];
	}
	
	public static int[] searchIndex(int y, int x)
	{
		int[] r = new int[0];
		// Collects the form of each segment through (y, x), in segment order.
		foreach (int b in FoBuild.getAll_RYX(y, x))
		{
			if (Array.IndexOf(r, FoBuild.m_fo[b]) < 0)
			{
				r = TUJLib.arrayadd(r, FoBuild.m_fo[b]);
			}
		}
		return r;
	}
	
	public static int add(int st)
	{
		// The first free slot is reused; otherwise the arrays grow by one.
		int f = Array.IndexOf(m_st, (short)-1);
		if (f < 0)
		{
			f = size();
			resize(f + 1);
		}
		clear(f, st);
		return f;
	}
}
