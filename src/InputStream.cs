using System;

public class InputStream
{
	public InputStream(System.IO.Stream s)
	{
		throw new NotImplementedException();
	}
	
	public int read()
	{
		throw new NotImplementedException();
	}
	
	public int read(sbyte[] b)
	{
		throw new NotImplementedException();
	}
	
	public int read(sbyte[] b, int off, int len)
	{
		throw new NotImplementedException();
	}
	
	public void close()
	{
		throw new NotImplementedException();
	}
}
