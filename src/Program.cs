using System;

static class Program
{
	[STAThread]
	static void Main()
	{
		throw new NotImplementedException();
	}
}
