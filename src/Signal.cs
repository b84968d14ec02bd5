/*
 * Tracks signal slots in one sbyte array, where a negative state means free. add reuses the lowest
 * free slot or appends one, and every new signal starts at state 5.
 */
using System;

public static class Signal
{
	public static sbyte[] m_st = new sbyte[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_st, n);
		for (int s = o; s < n; s++)
		{
			m_st[s] = -1;
		}
	}
	
	public static int size()
	{
		return m_st.Length;
	}
	
	public static byte isValid(int s)
	{
		return (byte)(m_st[s] >= 0 ? 1 : 0);
	}
	
	public static int add()
	{
		int s = Array.FindIndex(m_st, v => v < 0);
		if (s < 0)
		{
			s = size();
			resize(s + 1);
		}
		m_st[s] = 5;
		return s;
	}
	
	public static void erase(int s)
	{
		m_st[s] = -1;
	}
}
