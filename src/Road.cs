/*
 * Keeps road entries in parallel arrays, where a negative m_sb marks a free slot. add reuses the
 * first free slot or grows by one. advance moves an entry's mesh position by its signed per-step
 * velocity, stored as sbyte, so each component lies in -128..127.
 */
using System;

public static class Road
{
	public static short[] m_sb = new short[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	public static sbyte[] m_vy = new sbyte[0];
	public static sbyte[] m_vx = new sbyte[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_sb, n);
		Array.Resize(ref m_my, n);
		Array.Resize(ref m_mx, n);
		Array.Resize(ref m_vy, n);
		Array.Resize(ref m_vx, n);
		for (; o < n; o++)
		{
			m_sb[o] = -1;
		}
	}
	
	public static int size()
	{
		return m_sb.Length;
	}
	
	public static byte isValid(int i)
	{
		return (byte)(m_sb[i] >= 0 ? 1 : 0);
	}
	
	public static int add(int sb, int my, int mx, int vy, int vx)
	{
		int i = Array.IndexOf(m_sb, (short)-1);
		if (i < 0)
		{
			i = size();
			resize(i + 1);
		}
		m_sb[i] = (short)sb;
		m_my[i] = (short)my;
		m_mx[i] = (short)mx;
		m_vy[i] = (sbyte)vy;
		m_vx[i] = (sbyte)vx;
		return i;
	}
	
	public static void advance(int i)
	{
		// No validity or bounds check is made, and the short sums wrap silently on overflow.
		m_my[i] += m_vy[i];
		m_mx[i] += m_vx[i];
	}
	
	public static void erase(int i)
	{
		m_sb[i] = -1;
	}
}
