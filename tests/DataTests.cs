/*
 * Checks that MainCanvas.SPWrite and SPRead round-trip typed arrays in a big-endian layout. It
 * also pins results of the TUJLib angle, divisor and search helpers and of Sub.getUseMeshRail.
 */
using System;
using System.IO;
using Xunit;

public class DataTests
{
	[Fact]
	public void SaveRecordsReadBackEqual()
	{
		MainCanvas cv = Fixture.canvas();
		MTP[] a = {
			new MTP("m_sba", new sbyte[] { -128, 0, 127 }),
			new MTP("m_swa", new short[] { short.MinValue, -1, 300 }),
			new MTP("m_sdwa", new int[] { 0x01020304, -5 }),
			new MTP("m_la", new long[] { long.MinValue, 7776000000L }),
			new MTP("Rail.m_iFY", new int[0]) };
		MemoryStream ms = new MemoryStream();
		DataOutputStream dos = new DataOutputStream(ms);
		foreach (MTP m in a)
		{
			cv.SPWrite(dos, m);
		}
		dos.flush();
		byte[] b = ms.ToArray();
		// Java layout: name, NUL, big-endian byte length, big-endian elements
		Assert.Equal(new byte[] { (byte)'m', (byte)'_', (byte)'s', (byte)'b', (byte)'a', 0, 0, 0, 0, 3, 0x80, 0, 0x7F }, new ArraySegment<byte>(b, 0, 13));
		// The offset 13 + 6 + 10 + 7 covers the whole m_sba record, the m_swa name and NUL, its
		// 4-byte length plus three shorts, and the m_sdwa name and NUL. It lands on the m_sdwa
		// length 8 and its first int.
		Assert.Equal(new byte[] { 0, 0, 0, 8, 1, 2, 3, 4 }, new ArraySegment<byte>(b, 13 + 6 + 10 + 7, 8));
		// read into zero-length templates, as a load does
		MTP[] t = {
			new MTP("m_sba", new sbyte[0]), new MTP("m_swa", new short[0]), new MTP("m_sdwa", new int[0]),
			new MTP("m_la", new long[0]), new MTP("Rail.m_iFY", new int[] { 9 }) };
		DataInputStream dis = new DataInputStream(new MemoryStream(b));
		int total = 0;
		foreach (MTP m in t)
		{
			total += cv.SPRead(dis, m);
		}
		// SPRead returns the bytes it consumed, so the sum must equal the stream length.
		Assert.Equal(b.Length, total);
		Assert.Equal(a[0].sb, t[0].sb);
		Assert.Equal(a[1].sw, t[1].sw);
		Assert.Equal(a[2].sdw, t[2].sdw);
		Assert.Equal(a[3].sqw, t[3].sqw);
		// An empty record replaces the non-empty template array.
		Assert.Empty(t[4].sdw);
		// a cut file: the length read at EOF escapes
		Assert.Throws<EndOfStreamException>(() => cv.SPRead(dis, new MTP("x", new int[0])));
	}
	
	[Fact]
	public void RailGeometryRules()
	{
		Assert.Equal(1, TUJLib.getGCD(0, 0));
		Assert.Equal(4, TUJLib.getGCD(-8, 12));
		int[][] v = { new[] { 1, 2 }, new[] { 0, -5 }, new[] { -3, 1 }, new[] { 200, -100 } };
		foreach (int[] p in v)
		{
			int f = TUJLib.getAngleYX360(p[0], p[1]), r = TUJLib.getAngleYX360(-p[0], -p[1]);
			Assert.InRange(f, 0, 359);
			// Reversing a vector must turn its angle by exactly 180 degrees.
			Assert.Equal(180, (r - f + 360) % 360);
		}
		Assert.Equal(90, TUJLib.getAngleYX360(3, 0));
		// diffAngle90 gives 20 for a 340-degree gap and 60 for a 120-degree gap.
		Assert.Equal(20, TUJLib.diffAngle90(10, 350));
		Assert.Equal(60, TUJLib.diffAngle90(30, 150));
		Sub.init(128, 128);
		Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, Sub.getUseMeshRail(0, 0, 300, 300));
		Assert.Equal(new[] { 5, 3, 4, 2, 3, 1 }, Sub.getUseMeshRail(600, 400, 300, 100));
		Assert.Equal(new[] { 2, 1, 2, 2 }, Sub.getUseMeshRail(200, 100, 200, 300));
		Assert.Equal(-2, TUJLib.searchIndex2(new[] { 1, 2, 3, 4 }, 2, 3));
		Assert.Equal(2, TUJLib.searchIndex2(new[] { 1, 2, 3, 4 }, 3, 4));
	}
}
