/*
 * Allocates flat int buffers for a batch of primitives, with three coordinates per vertex, and
 * picks the optional normal, color and texture-coordinate buffers from bit fields of param. The
 * getters return the arrays themselves, so callers fill them in place. normalize rescales one
 * stored vector.
 */
using System;

// DoJa-style primitive: type 1..4 = points/lines/triangles/quads (type = vertices each)
public class Primitive
{
	public int m_iTexH;
	private int m_iType;
	private int m_iCount;
	private int[] m_iaV;
	private int[] m_iaN;
	private int[] m_iaC;
	private int[] m_iaT;
	
	public Primitive(int type, int param, int count)
	{
		// For example, type 3, count 2 and param 0x3300 give v = 6, so 18 vertex ints, 18 normal
		// ints (0x300), no colors and 12 texture ints.
		int v = type * count, n = param & 0x300, c = param & 0xC00;
		this.m_iType = type;
		this.m_iCount = count;
		this.m_iaV = new int[v * 3];
		// Normal bits 0x200 give one normal per primitive, and 0x300 give one per vertex. Any
		// other value leaves the array null.
		this.m_iaN = n == 0x200 ? new int[count * 3] : n == 0x300 ? new int[v * 3] : null;
		// Color bits 0x400 give a single int, and 0x800 give one per primitive. Any other value
		// leaves the array null.
		this.m_iaC = c == 0x400 ? new int[1] : c == 0x800 ? new int[count] : null;
		this.m_iaT = (param & 0x3000) == 0x3000 ? new int[v * 2] : null;
	}
	
	public int[] getVertexArray()
	{
		return this.m_iaV;
	}
	
	public int[] getNormalArray()
	{
		return this.m_iaN;
	}
	
	public int[] getColorArray()
	{
		return this.m_iaC;
	}
	
	public int[] getTextureCoordArray()
	{
		return this.m_iaT;
	}
	
	public int getPrimitiveType()
	{
		return this.m_iType;
	}
	
	public int size()
	{
		return this.m_iCount;
	}
	
	// scale a[off..off+2] to length 4096
	public static void normalize(int[] a, int off)
	{
		// A zero vector stays unchanged because l > 0 gates the loop. For example, (3,0,4) has
		// length 5 and becomes (2458,0,3277).
		double l = Math.Sqrt((double)a[off] * a[off] + (double)a[off + 1] * a[off + 1] + (double)a[off + 2] * a[off + 2]);
		for (int i = off; l > 0 && i < off + 3; i++)
		{
			a[i] = (int)Math.Round(a[i] * 4096 / l);
		}
	}
}
