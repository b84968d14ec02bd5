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
		throw new NotImplementedException();
	}
}
