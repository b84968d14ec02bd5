using System;

public class DataOutputStream
{
	public DataOutputStream(System.IO.Stream s)
	{
		throw new NotImplementedException();
	}
	
	public void writeByte(int v)
	{
		throw new NotImplementedException();
	}
	
	public void writeShort(int v)
	{
		throw new NotImplementedException();
	}
	
	public void writeInt(int v)
	{
		throw new NotImplementedException();
	}
	
	public void writeLong(long v)
	{
		throw new NotImplementedException();
	}
	
	public void write(sbyte[] b, int off, int len)
	{
		throw new NotImplementedException();
	}
	
	public void flush()
	{
		throw new NotImplementedException();
	}
	
	public void close()
	{
		throw new NotImplementedException();
	}
}
