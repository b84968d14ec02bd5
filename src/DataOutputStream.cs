/*
 * Writes big-endian integers and raw sbyte arrays to a stream, the counterpart of DataInputStream.
 */
using System;

public class DataOutputStream
{
	private System.IO.Stream m_st;
	
	public DataOutputStream(System.IO.Stream s)
	{
		this.m_st = s;
	}
	
	public void writeByte(int v)
	{
		this.m_st.WriteByte((byte)v);
	}
	
	private void writeN(long v, int n)
	{
		for (int i = n - 1; i >= 0; i--)
		{
			// Highest byte first: writeShort(0x1234) writes 12 then 34, and only the low n bytes
			// of v are written.
			this.m_st.WriteByte((byte)(v >> i * 8));
		}
	}
	
	public void writeShort(int v)
	{
		this.writeN(v, 2);
	}
	
	public void writeInt(int v)
	{
		this.writeN(v, 4);
	}
	
	public void writeLong(long v)
	{
		this.writeN(v, 8);
	}
	
	public void write(sbyte[] b, int off, int len)
	{
		// The array cast reinterprets the sbyte array as bytes without copying.
		this.m_st.Write((byte[])(Array)b, off, len);
	}
	
	public void flush()
	{
		this.m_st.Flush();
	}
	
	public void close()
	{
		this.m_st.Close();
	}
}
