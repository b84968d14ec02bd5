/*
 * Pairs a record name with one typed array for saving; size gives its payload in bytes.
 */
using System;

// one save record: a name and exactly one array
public class MTP
{
	public J_String m_sName;
	public sbyte[] sb;
	public short[] sw;
	public int[] sdw;
	public long[] sqw;
	
	public MTP(string name, sbyte[] a)
	{
		this.m_sName = new J_String(name);
		this.sb = a;
	}
	
	public MTP(string name, short[] a)
	{
		this.m_sName = new J_String(name);
		this.sw = a;
	}
	
	public MTP(string name, int[] a)
	{
		this.m_sName = new J_String(name);
		this.sdw = a;
	}
	
	public MTP(string name, long[] a)
	{
		this.m_sName = new J_String(name);
		this.sqw = a;
	}
	
	public int size()
	{
		// Element count times element size: a short array of 6 gives 12, and null arrays count 0.
		return (this.sb?.Length ?? 0) + 2 * (this.sw?.Length ?? 0) + 4 * (this.sdw?.Length ?? 0) + 8 * (this.sqw?.Length ?? 0);
	}
}
