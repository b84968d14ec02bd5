/*
 * Stores buildings as parallel arrays where a negative m_type marks a free slot. add replaces any
 * building already at the same mesh cell, picks the lowest free slot and writes through add_main,
 * which grows the arrays when the slot is past the end.
 */
using System;

public static class Building
{
	public static sbyte[] m_type = new sbyte[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	public static int[] m_id = new int[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_type, n);
		Array.Resize(ref m_my, n);
		Array.Resize(ref m_mx, n);
		Array.Resize(ref m_id, n);
		for (; o < n; o++)
		{
			m_type[o] = -1;
		}
	}
	
	public static int size()
	{
		return m_type.Length;
	}
	
	public static byte isValid(int i)
	{
		return (byte)(m_type[i] >= 0 ? 1 : 0);
	}
	
	public static int add(int my, int mx, int t, int id)
	{
		int a = size();
		// Scanning down from the end leaves a at the lowest free index; an entry freed at the same
		// cell in this pass can itself become that slot.
		for (int i = a - 1; i >= 0; i--)
		{
			if (m_my[i] == my && m_mx[i] == mx)
			{
				m_type[i] = -1;
			}
			if (m_type[i] < 0)
			{
				a = i;
			}
		}
		add_main(my, mx, t, id, a);
		return a;
	}
	
	public static void add_main(int my, int mx, int t, int id, int a)
	{
		if (a >= size())
		{
			resize(a + 1);
		}
		m_type[a] = (sbyte)t;
		m_my[a] = (short)my;
		m_mx[a] = (short)mx;
		m_id[a] = id;
	}
}
