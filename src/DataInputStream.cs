/*
 * Reads big-endian integers from a stream byte by byte, throwing EndOfStreamException when the
 * stream ends inside a value.
 */
using System;
using System.IO;

public class DataInputStream : InputStream
{
	public DataInputStream(InputStream i) : base(i.m_st)
	{
	}
	
	public DataInputStream(Stream s) : base(s) { }
	
	public sbyte readByte()
	{
		int v = this.read();
		if (v < 0)
		{
			throw new EndOfStreamException();
		}
		return (sbyte)v;
	}
	
	private long readN(int n)
	{
		long v = 0;
		for (int i = 0; i < n; i++)
		{
			// The byte cast keeps each byte unsigned before shifting; readShort on FF FE yields -2
			// by truncation.
			v = v << 8 | (byte)this.readByte();
		}
		return v;
	}
	
	public short readShort()
	{
		return (short)this.readN(2);
	}
	
	public int readInt()
	{
		return (int)this.readN(4);
	}
	
	public long readLong()
	{
		return this.readN(8);
	}
}
