using System;

public static class e
{
	public unsafe struct an
	{
		public fixed sbyte m_sb[4096];
	}
}
