using System;

public class DataInputStream : InputStream
{
	public DataInputStream(InputStream i) : base((System.IO.Stream)null)
	{
		throw new NotImplementedException();
	}
	
	public DataInputStream(System.IO.Stream s) : base(s) { }
	public sbyte readByte()
	{
		throw new NotImplementedException();
	}
	
	public short readShort()
	{
		throw new NotImplementedException();
	}
	
	public int readInt()
	{
		throw new NotImplementedException();
	}
	
	public long readLong()
	{
		throw new NotImplementedException();
	}
	
	public void readFully(sbyte[] b)
	{
		throw new NotImplementedException();
	}
}
