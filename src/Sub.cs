using System;

public static class Sub
{
	public static int m_iBY;
	public static int m_iBX;
	
	public static void init(int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static byte isUseMesh(int fy, int fx, int ty, int tx, int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public static int[] getUseMeshRail(int fy, int fx, int ty, int tx)
	{
		throw new NotImplementedException();
	}
	
	public static int[] RtoM(int y, int x)
	{
		throw new NotImplementedException();
	}
}
