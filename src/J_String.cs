/*
 * Holds text as bytes in code page 932 (Shift JIS), or ISO-8859-1 where that code page can't be
 * had. Constructors copy from another J_String, an array slice, a NUL-terminated pointer or a .NET
 * string; getBytes hands out a copy, so callers can't change the stored bytes.
 */
using System;
using System.Text;

public class J_String
{
	public static readonly Encoding m_enc = J_String.getEnc();
	private sbyte[] m_sba = new sbyte[0];
	
	private static Encoding getEnc()
	{
		try
		{
			return Encoding.GetEncoding(932);
		}
		catch (Exception)
		{
			return Encoding.GetEncoding(28591);
		}
	}
	
	public J_String() { }
	public J_String(J_String s)
	{
		this.m_sba = s.getBytes();
	}
	
	public J_String(sbyte[] a, int off, int len)
	{
		this.m_sba = new sbyte[len];
		Array.Copy(a, off, this.m_sba, 0, len);
	}
	
	public unsafe J_String(sbyte* s)
	{
		this.op_Assign(s);
	}
	
	public J_String(string s)
	{
		byte[] b = J_String.m_enc.GetBytes(s);
		this.m_sba = new sbyte[b.Length];
		Buffer.BlockCopy(b, 0, this.m_sba, 0, b.Length);
	}
	
	public unsafe void op_Assign(sbyte* s)
	{
		int n = 0;
		// A null pointer gives an empty string; otherwise the bytes up to the first 0 are copied,
		// without the 0.
		while (s != null && s[n] != 0)
		{
			n++;
		}
		this.m_sba = new sbyte[n];
		for (int i = 0; i < n; i++)
		{
			this.m_sba[i] = s[i];
		}
	}
	
	public sbyte[] getBytes()
	{
		return (sbyte[])this.m_sba.Clone();
	}
	
	public override string ToString()
	{
		return J_String.m_enc.GetString((byte[])(Array)this.m_sba);
	}
}
