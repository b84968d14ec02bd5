/*
 * Keeps antenna points as four parallel arrays indexed by slot, where a negative type in m_t marks
 * a free slot. add reuses the first free slot or grows every array by one, search finds a live
 * entry at exact coordinates, and erase frees a slot; Heisoku.rebuild stops spreading a block at
 * these points.
 */
using System;

public static class Antenna
{
	public static sbyte[] m_t = new sbyte[0];
	public static short[] m_z = new short[0];
	public static int[] m_y = new int[0];
	public static int[] m_x = new int[0];
	
	/// <summary>
	/// Grows or shrinks all four arrays together; only slots past the old length are marked free,
	/// so resizing to 0 empties the table.
	/// </summary>
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_t, n);
		Array.Resize(ref m_z, n);
		Array.Resize(ref m_y, n);
		Array.Resize(ref m_x, n);
		for (int i = o; i < n; i++)
		{
			m_t[i] = -1;
		}
	}
	
	public static int size()
	{
		return m_t.Length;
	}
	
	public static byte isValid(int i)
	{
		return (byte)(m_t[i] >= 0 ? 1 : 0);
	}
	
	public static byte isElevated(int i)
	{
		return (byte)(m_z[i] > 0 ? 1 : 0);
	}
	
	/// <summary>
	/// Values are narrowed to sbyte and short, so a type above 127 or a z above 32767 wraps;
	/// returns the slot used.
	/// </summary>
	public static int add(int t, int z, int y, int x)
	{
		int i = Array.FindIndex(m_t, v => v < 0);
		if (i < 0)
		{
			i = size();
			resize(i + 1);
		}
		m_t[i] = (sbyte)t;
		m_z[i] = (short)z;
		m_y[i] = y;
		m_x[i] = x;
		return i;
	}
	
	public static int search(int z, int y, int x)
	{
		for (int i = 0; i < size(); i++)
		{
			if (m_t[i] >= 0 && m_z[i] == z && m_y[i] == y && m_x[i] == x)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// A negative index is ignored, so the -1 from search can be passed straight in.
	/// </summary>
	public static void erase(int i)
	{
		if (i >= 0)
		{
			m_t[i] = -1;
		}
	}
}
