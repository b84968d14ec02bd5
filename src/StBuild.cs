using System;

/// <summary>
/// Holds station building slots as parallel arrays, where a negative m_st marks a free slot.
/// Station.addStBuild fills them and Station.removeStBuild frees them. getCost returns a fixed
/// 5000.
/// </summary>
public static class StBuild
{
	public static short[] m_st = new short[0];
	public static short[] m_my = new short[0];
	public static short[] m_mx = new short[0];
	public static short[] m_gym = new short[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_st, n);
		Array.Resize(ref m_my, n);
		Array.Resize(ref m_mx, n);
		Array.Resize(ref m_gym, n);
		for (; o < n; o++)
		{
			m_st[o] = -1;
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
	
	public static int getCost()
	{
		return 5000;
	}
}
