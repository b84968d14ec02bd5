using System;

public static class Station
{
	public static short m_max;
	public static short[] m_y = new short[0];
	public static short[] m_x = new short[0];
	public static int[] m_PDH = new int[0];
	public static int[] m_PDO = new int[0];
	public static int[] m_PLM = new int[0];
	public static int[] m_PTM = new int[0];
	public static sbyte[] m_sName = new sbyte[0];
	
	public static void resize(int n)
	{
		throw new NotImplementedException();
	}
	
	public static int size()
	{
		throw new NotImplementedException();
	}
	
	public static byte isValid(int i)
	{
		throw new NotImplementedException();
	}
	
	public static int addStBuild(int my, int mx, int si, int ym)
	{
		throw new NotImplementedException();
	}
	
	public static void removeStBuild(int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static int searchIndex_myx(int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static J_String getName(int st)
	{
		throw new NotImplementedException();
	}
	
	public static int add(int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static void renewMonth()
	{
		throw new NotImplementedException();
	}
}
