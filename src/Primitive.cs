using System;

public class Primitive
{
	public int m_iTexH;
	public Primitive(int type, int param, int count)
	{
		throw new NotImplementedException();
	}
	
	public int[] getVertexArray()
	{
		throw new NotImplementedException();
	}
	
	public int[] getNormalArray()
	{
		throw new NotImplementedException();
	}
	
	public int[] getColorArray()
	{
		throw new NotImplementedException();
	}
	
	public int[] getTextureCoordArray()
	{
		throw new NotImplementedException();
	}
	
	public int getPrimitiveType()
	{
		throw new NotImplementedException();
	}
	
	public int size()
	{
		throw new NotImplementedException();
	}
	
	public static void normalize(int[] a, int off)
	{
		throw new NotImplementedException();
	}
}
