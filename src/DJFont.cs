using System;

public class DJFont
{
	public static int m_iScr;
	public static DJFont getFont(int n)
	{
		throw new NotImplementedException();
	}
	
	public int getHeight()
	{
		throw new NotImplementedException();
	}
	
	public int stringWidth(J_String s)
	{
		throw new NotImplementedException();
	}
}
