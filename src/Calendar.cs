using System;

public class Calendar
{
	public static Calendar getInstance()
	{
		throw new NotImplementedException();
	}
	
	public void setTimeInMillis(long t)
	{
		throw new NotImplementedException();
	}
	
	public long getTimeInMillis()
	{
		throw new NotImplementedException();
	}
	
	public int get(int f)
	{
		throw new NotImplementedException();
	}
}
