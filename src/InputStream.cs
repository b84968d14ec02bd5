using System;

public class InputStream
{
	protected internal System.IO.Stream m_st;
	
	public InputStream(System.IO.Stream s)
	{
		this.m_st = s;
	}
	
	public int read()
	{
		return this.m_st.ReadByte();
	}
	
	public int read(sbyte[] b)
	{
		return this.read(b, 0, b.Length);
	}
	
	// fills b[off..off+len) unless EOF comes first; -1 only at EOF before any byte
	public int read(sbyte[] b, int off, int len)
	{
		int n = 0;
		while (n < len)
		{
			int r = this.m_st.Read((byte[])(Array)b, off + n, len - n);
			if (r <= 0)
			{
				return n == 0 ? -1 : n;
			}
			n += r;
		}
		return n;
	}
	
	public void close()
	{
		this.m_st.Close();
	}
}
