/*
 * Maps rail coordinates onto a grid of 100-unit meshes, m_iMY by m_iMX, and groups the meshes into
 * blocks of 5. isUseMesh decides whether a segment crosses a mesh, getUseMeshRail collects every
 * such mesh, and RtoM lists the meshes touching a point.
 */
using System;
using System.Collections.Generic;

public static class Sub
{
	public static int m_iBY;
	public static int m_iBX;
	private static int m_iMY;
	private static int m_iMX;
	
	public static void init(int my, int mx)
	{
		m_iMY = my;
		m_iMX = mx;
		// Blocks round up, so 12 meshes give 3 blocks.
		m_iBY = (my + 4) / 5;
		m_iBX = (mx + 4) / 5;
	}
	
	// 1 if the open segment F..T crosses mesh (my,mx)
	public static byte isUseMesh(int fy, int fx, int ty, int tx, int my, int mx)
	{
		if ((fy == ty && fx == tx) || my < 0 || my >= m_iMY || mx < 0 || mx >= m_iMX)
		{
			return 0;
		}
		int y = my * 100, x = mx * 100;
		if (fy == ty)
		{
			// A horizontal rail belongs to mesh row fy/100, and a mesh counts when its left edge
			// lies in min..max-1. For example, y = 150 from x = 0 to 300 uses meshes (1,0), (1,1)
			// and (1,2).
			return (byte)(my == fy / 100 && Math.Min(fx, tx) <= x && x < Math.Max(fx, tx) ? 1 : 0);
		}
		if (fx == tx)
		{
			return (byte)(mx == fx / 100 && Math.Min(fy, ty) <= y && y < Math.Max(fy, ty) ? 1 : 0);
		}
		// Only meshes lying wholly inside the rail's bounding box can count for a diagonal rail.
		if (y < Math.Min(fy, ty) || y + 100 > Math.Max(fy, ty) || x < Math.Min(fx, tx) || x + 100 > Math.Max(fx, tx))
		{
			return 0;
		}
		long lo = long.MaxValue, hi = long.MinValue;
		for (int i = 0; i < 4; i++)
		{
			// The rail crosses the mesh when its corners lie on both sides of the line. For
			// example, (0,0)-(200,200) crosses mesh (0,0) with corner values -20000 and 20000, but
			// not mesh (0,1), whose highest value is 0.
			long s = (long)(y + i / 2 * 100 - fy) * (tx - fx) - (long)(x + i % 2 * 100 - fx) * (ty - fy);
			lo = Math.Min(lo, s);
			hi = Math.Max(hi, s);
		}
		return (byte)(lo < 0 && hi > 0 ? 1 : 0);
	}
	
	public static int[] getUseMeshRail(int fy, int fx, int ty, int tx)
	{
		List<int> l = new List<int>();
		// Every mesh in the rectangle from F's mesh to T's mesh is tested.
		int sy = ty < fy ? -1 : 1, sx = tx < fx ? -1 : 1;
		// rows then columns, both walked from F toward T: the order a rail crosses them
		for (int my = fy / 100; ; my += sy)
		{
			for (int mx = fx / 100; ; mx += sx)
			{
				if (isUseMesh(fy, fx, ty, tx, my, mx) != 0)
				{
					l.Add(my);
					l.Add(mx);
				}
				if (mx == tx / 100)
				{
					break;
				}
			}
			if (my == ty / 100)
			{
				break;
			}
		}
		return l.ToArray();
	}
	
	public static int[] RtoM(int y, int x)
	{
		List<int> l = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			int dy = i / 2, dx = i % 2, my = y / 100 - dy, mx = x / 100 - dx;
			// A point on a grid line also touches the mesh above or to its left. For example,
			// (200,150) gives meshes (2,1) and (1,1).
			if ((dy == 0 || y % 100 == 0) && (dx == 0 || x % 100 == 0) && my >= 0 && my < m_iMY && mx >= 0 && mx < m_iMX)
			{
				l.Add(my);
				l.Add(mx);
			}
		}
		return l.ToArray();
	}
}
