/*
 * Keeps rails as rows across parallel static arrays. Each row is a straight segment from an F end
 * to a T end with a height z, and a row whose m_iFY is negative is free for reuse. Many methods
 * take a directed reference r: the row in its low 14 bits, with bit 14 (16384) set to travel from
 * T toward F, which is why add caps valid rows at 16384. Every lookup scans all rows. add rejects
 * zero-length and overlapping rails, division splits a rail at an inner point, and erase frees a
 * row and removes the objects tied to it and its ends.
 */
using System;
using System.Collections.Generic;

public static class Rail
{
	public static short[] m_iFZ = new short[0];
	public static int[] m_iFY = new int[0];
	public static int[] m_iFX = new int[0];
	public static short[] m_iTZ = new short[0];
	public static int[] m_iTY = new int[0];
	public static int[] m_iTX = new int[0];
	public static short[] m_iHS = new short[0];
	public static short[] m_iSS = new short[0];
	public static short[] m_iSE = new short[0];
	
	/// <summary>
	/// New rows are marked free and get no HS, SS or SE links. Shrinking drops rows from the end.
	/// </summary>
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_iFZ, n);
		Array.Resize(ref m_iFY, n);
		Array.Resize(ref m_iFX, n);
		Array.Resize(ref m_iTZ, n);
		Array.Resize(ref m_iTY, n);
		Array.Resize(ref m_iTX, n);
		Array.Resize(ref m_iHS, n);
		Array.Resize(ref m_iSS, n);
		Array.Resize(ref m_iSE, n);
		for (int k = o; k < n; k++)
		{
			m_iFY[k] = -1;
			m_iHS[k] = m_iSS[k] = m_iSE[k] = -1;
		}
	}
	
	public static int size()
	{
		return m_iFY.Length;
	}
	
	public static byte isValid(int k)
	{
		return (byte)(k >= 0 && k < size() && m_iFY[k] >= 0 ? 1 : 0);
	}
	
	public static byte isElevated(int k)
	{
		return (byte)(m_iFZ[k] > 0 || m_iTZ[k] > 0 ? 1 : 0);
	}
	
	private static int zAt(int fz, int fy, int fx, int tz, int ty, int tx, int y, int x)
	{
		long n = Math.Max(Math.Abs(ty - fy), Math.Abs(tx - fx));
		long t = Math.Max(Math.Abs(y - fy), Math.Abs(x - fx));
		// Height is interpolated by the larger of the y and x distances. For example, F z 0 at
		// (0,0), T z 10 at (0,200) and the point (0,50) give 10*50/200 = 2. add rejects rails
		// whose ends share y,x, so n is positive for stored rows.
		return (int)(fz + (tz - fz) * t / n);
	}
	
	public static int getZ(int k, int y, int x)
	{
		return zAt(m_iFZ[k], m_iFY[k], m_iFX[k], m_iTZ[k], m_iTY[k], m_iTX[k], y, x);
	}
	
	// {z,y,x} of the F end (e = 0) or the T end (e = 1) of row k
	private static int[] pt(int k, int e)
	{
		return e == 0 ? new int[] { m_iFZ[k], m_iFY[k], m_iFX[k] } : new int[] { m_iTZ[k], m_iTY[k], m_iTX[k] };
	}
	
	private static bool isEnd(int k, int e, int z, int y, int x)
	{
		return e == 0 ? m_iFZ[k] == z && m_iFY[k] == y && m_iFX[k] == x : m_iTZ[k] == z && m_iTY[k] == y && m_iTX[k] == x;
	}
	
	/// <summary>
	/// Returns the end that r travels toward: T when bit 14 is clear, F when it is set.
	/// </summary>
	public static int[] getEndZYX(int r)
	{
		return pt(r & 16383, 1 - (r >> 14));
	}
	
	public static int[] getStartRYX(int r)
	{
		int[] p = pt(r & 16383, r >> 14);
		return new int[] { p[1], p[2] };
	}
	
	private static int[] vec(int r)
	{
		// Returns the direction reduced by the GCD and signed by the travel bit. For example, F
		// (0,0) and T (300,200) give (3,2), and the reversed reference gives (-3,-2).
		int k = r & 16383;
		int s = (r >> 14) == 0 ? 1 : -1;
		int dy = m_iTY[k] - m_iFY[k];
		int dx = m_iTX[k] - m_iFX[k];
		int g = TUJLib.getGCD(dy, dx) * s;
		return new int[] { dy / g, dx / g };
	}
	
	public static int getAngleYX360(int r)
	{
		int[] v = vec(r);
		return TUJLib.getAngleYX360(v[0], v[1]);
	}
	
	public static int getAngle(int r)
	{
		return getAngleYX360(r);
	}
	
	public static int getVectorY(int r)
	{
		return vec(r)[0];
	}
	
	public static int getVectorX(int r)
	{
		return vec(r)[1];
	}
	
	public static int diffAngleYX360(int w, int v, int r)
	{
		// The difference is folded into 0..180. For example, 350 and 10 give d = 340, which
		// becomes 20.
		int d = Math.Abs(TUJLib.getAngleYX360(w, v) - getAngleYX360(r)) % 360;
		return d > 180 ? 360 - d : d;
	}
	
	public static int getSignal(int r)
	{
		int k = r & 16383;
		return (r >> 14) == 0 ? m_iSS[k] : m_iSE[k];
	}
	
	internal static bool isOnSegment(int fy, int fx, int ty, int tx, int y, int x)
	{
		// A zero cross product means the point is on the line, and the bounding-box test keeps it
		// between the ends. The long casts keep large coordinates from overflowing.
		return (long)(y - fy) * (tx - fx) - (long)(x - fx) * (ty - fy) == 0 && y >= Math.Min(fy, ty) && y <= Math.Max(fy, ty) && x >= Math.Min(fx, tx) && x <= Math.Max(fx, tx);
	}
	
	// true when segments F..T and G..H share a piece of positive length (two distinct shared points where ok holds)
	internal static bool isOverlap(int fy, int fx, int ty, int tx, int gy, int gx, int hy, int hx, Func<int, int, bool> ok)
	{
		// Each of the four ends counts once when it lies on both segments, with a repeat of the
		// last counted point skipped. For example, (0,0)-(0,100) and (0,100)-(0,200) share only
		// (0,100), so n = 1 and they do not overlap, while (0,0)-(0,200) and (0,100)-(0,300) reach
		// n = 2.
		int[] c = { fy, fx, ty, tx, gy, gx, hy, hx };
		int n = 0, py = -1, px = -1;
		for (int i = 0; i < 8; i += 2)
		{
			int y = c[i], x = c[i + 1];
			if (isOnSegment(fy, fx, ty, tx, y, x) && isOnSegment(gy, gx, hy, hx, y, x) && (y != py || x != px) && ok(y, x))
			{
				n++;
				py = y;
				px = x;
			}
		}
		return n > 1;
	}
	
	private static bool isOnRail(int k, int z, int y, int x)
	{
		// The point must lie on the rail in plan, and its z must equal the interpolated height
		// there.
		return isValid(k) != 0 && isOnSegment(m_iFY[k], m_iFX[k], m_iTY[k], m_iTX[k], y, x) && getZ(k, y, x) == z;
	}
	
	public static int[] getAll_RZYX(int z, int y, int x)
	{
		List<int> a = new List<int>();
		for (int k = 0; k < size(); k++)
		{
			if (isOnRail(k, z, y, x))
			{
				a.Add(k);
			}
		}
		// Returns null rather than an empty array when no rail passes. erase relies on that null.
		return a.Count == 0 ? null : a.ToArray();
	}
	
	/// <summary>
	/// A row is listed once: plain when its F end matches, or with bit 14 set when its T end
	/// matches.
	/// </summary>
	public static int[] searchRailEnd(int z, int y, int x)
	{
		List<int> a = new List<int>();
		for (int k = 0; k < size(); k++)
		{
			if (isValid(k) != 0)
			{
				if (isEnd(k, 0, z, y, x))
				{
					a.Add(k);
				}
				else if (isEnd(k, 1, z, y, x))
				{
					a.Add(k | 16384);
				}
			}
		}
		return a.Count == 0 ? null : a.ToArray();
	}
	
	/// <summary>
	/// Height is ignored here, and an empty result is an empty array, not null.
	/// </summary>
	public static int[] getAll_StartEnd(int y, int x)
	{
		List<int> a = new List<int>();
		for (int k = 0; k < size(); k++)
		{
			if (isValid(k) != 0 && (m_iFY[k] == y && m_iFX[k] == x || m_iTY[k] == y && m_iTX[k] == x))
			{
				a.Add(k);
			}
		}
		return a.ToArray();
	}
	
	public static int[] getAllDVYX(int z, int y, int x)
	{
		List<int> a = new List<int>();
		int[] ks = getAll_RZYX(z, y, x) ?? new int[0];
		foreach (int k in ks)
		{
			// Collects the directions in which a rail can be left from this point: toward T unless
			// the point is T, and toward F unless it is F. An inner point yields both.
			if (!isEnd(k, 1, z, y, x))
			{
				a.AddRange(vec(k));
			}
			if (!isEnd(k, 0, z, y, x))
			{
				a.AddRange(vec(k | 16384));
			}
		}
		return a.ToArray();
	}
	
	public static int[] getAllDVYX(int r)
	{
		int k = r & 16383;
		if (isValid(k) == 0)
		{
			return new int[0];
		}
		// Both directions of the row are returned, whatever the travel bit of r.
		int[] v = vec(k), w = vec(k | 16384);
		return new int[] { v[0], v[1], w[0], w[1] };
	}
	
	public static int searchIndex(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		if (fy == ty && fx == tx)
		{
			return -1;
		}
		for (int k = 0; k < size(); k++)
		{
			// Returns the first row that carries both points, in row order.
			if (isOnRail(k, fz, fy, fx) && isOnRail(k, tz, ty, tx))
			{
				return k;
			}
		}
		return -1;
	}
	
	public static int[] getAllM(int my, int mx, int lo, int hi)
	{
		List<int> a = new List<int>();
		for (int k = 0; k < size(); k++)
		{
			// Keeps valid rails that cross the mesh and whose height range overlaps lo..hi.
			if (isValid(k) != 0 && Sub.isUseMesh(m_iFY[k], m_iFX[k], m_iTY[k], m_iTX[k], my, mx) != 0 && Math.Min(m_iFZ[k], m_iTZ[k]) <= hi && Math.Max(m_iFZ[k], m_iTZ[k]) >= lo)
			{
				a.Add(k);
			}
		}
		return a.ToArray();
	}
	
	public static int[] getAllM_main(int my, int mx, int lo, int hi)
	{
		return getAllM(my, mx, lo, hi);
	}
	
	public static int[] getCrossM(int k, int my, int mx)
	{
		// Clips the rail to the 100-unit square of mesh (my,mx) and returns the entry and exit
		// points. For example, rail (0,50)-(300,50) and mesh (1,0) give t0 = 1/3 and t1 = 2/3, so
		// the result is (100,50,200,50).
		int fy = m_iFY[k], fx = m_iFX[k], dy = m_iTY[k] - fy, dx = m_iTX[k] - fx;
		double t0 = 0, t1 = 1;
		int[] p = { -dy, dy, -dx, dx };
		int[] q = { fy - my * 100, my * 100 + 100 - fy, fx - mx * 100, mx * 100 + 100 - fx };
		for (int i = 0; i < 4; i++)
		{
			if (p[i] < 0)
			{
				t0 = Math.Max(t0, (double)q[i] / p[i]);
			}
			else if (p[i] > 0)
			{
				t1 = Math.Min(t1, (double)q[i] / p[i]);
			}
		}
		return new int[] { (int)Math.Round(fy + t0 * dy), (int)Math.Round(fx + t0 * dx), (int)Math.Round(fy + t1 * dy), (int)Math.Round(fx + t1 * dx) };
	}
	
	public static int getConnect(int r, int n)
	{
		int k = r & 16383;
		int[] p = getEndZYX(r), u = vec(r);
		List<KeyValuePair<double, int>> a = new List<KeyValuePair<double, int>>();
		for (int j = 0; j < size(); j++)
		{
			if (j == k || isValid(j) == 0)
			{
				continue;
			}
			// A rail starting at the point is taken forward, and one ending there is taken
			// reversed, so both lead away from the point.
			int c = isEnd(j, 0, p[0], p[1], p[2]) ? j : isEnd(j, 1, p[0], p[1], p[2]) ? j | 16384 : -1;
			if (c < 0)
			{
				continue;
			}
			int[] v = vec(c);
			long d = (long)u[0] * v[0] + (long)u[1] * v[1];
			// Only continuations less than 90 degrees off r count. Since |u| is fixed, the key
			// sorts the straightest continuation first. For example, with u = (0,1), v = (0,1)
			// keys -1 and v = (1,1) keys about -0.707, and equal keys fall back to the reference
			// value.
			if (d > 0)
			{
				a.Add(new KeyValuePair<double, int>(-d / Math.Sqrt(v[0] * v[0] + v[1] * v[1]), c));
			}
		}
		a.Sort((b, c) => b.Key != c.Key ? b.Key.CompareTo(c.Key) : b.Value.CompareTo(c.Value));
		return n < a.Count ? a[n].Value : -1;
	}
	
	public static byte isStopForm(int fo)
	{
		for (int f = 0; f < FoBuild.size(); f++)
		{
			int k = FoBuild.m_ri[f];
			if (FoBuild.isValid(f) == 0 || FoBuild.m_fo[f] != fo || isValid(k) == 0)
			{
				continue;
			}
			for (int e = 0; e < 2; e++)
			{
				int[] q = pt(k, e);
				// Returns 1 when a FoBuild of this form sits at a rail end beyond which no rail
				// continues. For the F end, the reference travelling toward F is checked.
				if ((q[1] == FoBuild.m_fy[f] && q[2] == FoBuild.m_fx[f] || q[1] == FoBuild.m_ty[f] && q[2] == FoBuild.m_tx[f]) && getConnect(e == 0 ? k | 16384 : k, 0) < 0)
				{
					return 1;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Reuses the lowest free row or grows the table by one. The caller must fill the row.
	/// </summary>
	private static int newRow()
	{
		int k = 0;
		while (k < size() && m_iFY[k] >= 0)
		{
			k++;
		}
		if (k == size())
		{
			resize(k + 1);
		}
		return k;
	}
	
	private static void set(int k, int fz, int fy, int fx, int tz, int ty, int tx)
	{
		// Heights are narrowed to short.
		m_iFZ[k] = (short)fz;
		m_iFY[k] = fy;
		m_iFX[k] = fx;
		m_iTZ[k] = (short)tz;
		m_iTY[k] = ty;
		m_iTX[k] = tx;
	}
	
	public static void division(int z, int y, int x)
	{
		for (int k = 0; k < size(); k++)
		{
			if (isOnRail(k, z, y, x) && !isEnd(k, 0, z, y, x) && !isEnd(k, 1, z, y, x))
			{
				// The first rail passing strictly through the point is split and the method
				// returns. The new row takes point..T with T's signal and HS, and the old row
				// keeps F..point with its F signal.
				int k2 = newRow();
				set(k2, z, y, x, m_iTZ[k], m_iTY[k], m_iTX[k]);
				m_iHS[k2] = m_iHS[k];
				m_iSE[k2] = m_iSE[k];
				m_iSS[k2] = -1;
				set(k, m_iFZ[k], m_iFY[k], m_iFX[k], z, y, x);
				m_iSE[k] = -1;
				return;
			}
		}
	}
	
	public static void erase(int k)
	{
		Heisoku.removeFoBuild_rail(k);
		foreach (int s in new int[] { m_iSS[k], m_iSE[k] })
		{
			if (s >= 0)
			{
				Signal.erase(s);
			}
		}
		// Both ends are read before the row is freed, because pt reads the row. The checks after
		// freeing then see the rail as gone.
		int[][] e = { pt(k, 0), pt(k, 1) };
		m_iFY[k] = -1;
		m_iHS[k] = m_iSS[k] = m_iSE[k] = -1;
		foreach (int[] p in e)
		{
			// An antenna at an end with no rail left passing through is removed.
			if (getAll_RZYX(p[0], p[1], p[2]) == null)
			{
				Antenna.erase(Antenna.search(p[0], p[1], p[2]));
			}
			int[] r = searchRailEnd(p[0], p[1], p[2]);
			// A Bunki at an end where fewer than three rail ends still meet is removed.
			if (r == null || r.Length < 3)
			{
				Bunki.erase(Bunki.search(p[0], p[1], p[2]));
			}
		}
		// Heisoku is rebuilt last, once the rows are final.
		Heisoku.rebuild();
	}
	
	public static int add(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		if (fy == ty && fx == tx)
		{
			return -1;
		}
		int n = 0;
		for (int j = 0; j < size(); j++)
		{
			if (isValid(j) != 0)
			{
				n++;
				// Shared points count only where both rails have the same height, so rails that
				// coincide in plan but differ in height there are accepted.
				if (isOverlap(fy, fx, ty, tx, m_iFY[j], m_iFX[j], m_iTY[j], m_iTX[j], (y, x) => getZ(j, y, x) == zAt(fz, fy, fx, tz, ty, tx, y, x)))
				{
					return -1;
				}
			}
		}
		if (n >= 16384)
		{
			return -1;
		}
		int k = newRow();
		set(k, fz, fy, fx, tz, ty, tx);
		m_iHS[k] = m_iSS[k] = m_iSE[k] = -1;
		return k;
	}
}
