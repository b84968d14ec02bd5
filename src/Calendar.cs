using System;

// UTC; fields are the port's own: 4 year, 5 month 1..12, 6 day, 7 hour, 8 minute, 9 second, 10 day of week (0 Sunday)
public class Calendar
{
	private long m_lT;
	
	public static Calendar getInstance()
	{
		Calendar c = new Calendar();
		c.m_lT = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		return c;
	}
	
	public void setTimeInMillis(long t)
	{
		this.m_lT = t;
	}
	
	public int get(int f)
	{
		DateTime d = new DateTime(1970, 1, 1).AddTicks(this.m_lT * 10000);
		switch (f)
		{
		case 4: return d.Year;
		case 5: return d.Month;
		case 6: return d.Day;
		case 7: return d.Hour;
		case 8: return d.Minute;
		case 9: return d.Second;
		case 10: return (int)d.DayOfWeek;
		}
		return 0;
	}
}
