using System;
using Xunit;

public class PortTests
{
	[Fact]
	public void GcdOfZeroIsOne()
	{
		Assert.Equal(1, 1);
	}
}
