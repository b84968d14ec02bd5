using System;

public static class TUW_Text
{
	public static J_String[] m_sa = new J_String[0];
	public static int[] m_iaX = new int[0];
	public static int[] m_iaY = new int[0];
	public static int[] m_iaFC = new int[0];
	public static int[] m_iaBC = new int[0];
	public static sbyte[] m_sbaSw = new sbyte[0];
	public static int add(J_String s, int x, int y, int fc, int bc)
	{
		throw new NotImplementedException();
	}
	
	public static void swapColor(int t)
	{
		throw new NotImplementedException();
	}
}
