using System;

public class MTP
{
	public J_String m_sName;
	public sbyte[] sb;
	public short[] sw;
	public int[] sdw;
	public long[] sqw;
	public MTP(string name, sbyte[] a)
	{
		throw new NotImplementedException();
	}
	
	public MTP(string name, short[] a)
	{
		throw new NotImplementedException();
	}
	
	public MTP(string name, int[] a)
	{
		throw new NotImplementedException();
	}
	
	public MTP(string name, long[] a)
	{
		throw new NotImplementedException();
	}
	
	public int size()
	{
		throw new NotImplementedException();
	}
}
