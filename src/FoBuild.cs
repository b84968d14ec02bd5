/*
 * Stores platform segments, each a straight piece between two rail points with its form in m_fo
 * (-1 marks a free slot) and its rail in m_ri. add joins a new segment to the form of a collinear
 * segment it touches, or else finds or creates a station and a new form for it; erase frees a form
 * once its last segment is gone. Lengths, mesh lists and point searches work in the y/x plane
 * only.
 */
using System;

public static class FoBuild
{
	public static short[] m_fo = new short[0];
	public static short[] m_ri = new short[0];
	public static short[] m_fz = new short[0];
	public static int[] m_fy = new int[0];
	public static int[] m_fx = new int[0];
	public static short[] m_tz = new short[0];
	public static int[] m_ty = new int[0];
	public static int[] m_tx = new int[0];
	public static short[] m_gym = new short[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_fo, n);
		Array.Resize(ref m_ri, n);
		Array.Resize(ref m_fz, n);
		Array.Resize(ref m_fy, n);
		Array.Resize(ref m_fx, n);
		Array.Resize(ref m_tz, n);
		Array.Resize(ref m_ty, n);
		Array.Resize(ref m_tx, n);
		Array.Resize(ref m_gym, n);
		for (; o < n; o++)
		{
			m_fo[o] = -1;
		}
	}
	
	public static int size()
	{
		return m_fo.Length;
	}
	
	public static byte isValid(int i)
	{
		return (byte)(m_fo[i] >= 0 ? 1 : 0);
	}
	
	/// <summary>
	/// Length between the end points as TUJLib.getLength measures it, times 100.
	/// </summary>
	public static int getCost(int b)
	{
		return TUJLib.getLength(m_fz[b], m_fy[b], m_fx[b], m_tz[b], m_ty[b], m_tx[b]) * 100;
	}
	
	public static int[] mesh(int b)
	{
		return Sub.getUseMeshRail(m_fy[b], m_fx[b], m_ty[b], m_tx[b]);
	}
	
	/// <summary>
	/// Sums the y/x lengths of one form's segments times k; a segment with dy 300 and dx 400 adds
	/// 500 * k.
	/// </summary>
	static long sum(int fo, double k)
	{
		long s = 0L;
		for (int i = 0; i < size(); i++)
		{
			if (m_fo[i] == fo)
			{
				double dy = m_ty[i] - m_fy[i];
				double dx = m_tx[i] - m_fx[i];
				s += (long)(Math.Sqrt(dy * dy + dx * dx) * k);
			}
		}
		return s;
	}
	
	public static int getFormTotalLength(int fo)
	{
		return (int)sum(fo, 100.0);
	}
	
	public static long getFormTotalLength_um(int fo)
	{
		return sum(fo, 1000000.0);
	}
	
	public static int[] getAllM_main(int my, int mx, int zlo, int zhi)
	{
		int[] r = new int[0];
		for (int i = 0; i < size(); i++)
		{
			// Keeps live segments whose z range overlaps [zlo, zhi] and whose meshes include (my,
			// mx).
			if (m_fo[i] >= 0 && Math.Max(m_fz[i], m_tz[i]) >= zlo && Math.Min(m_fz[i], m_tz[i]) <= zhi && TUJLib.searchIndex2(mesh(i), my, mx) >= 0)
			{
				r = TUJLib.arrayadd(r, i);
			}
		}
		return r;
	}
	
	static bool line(int i, int y, int x)
	{
		// Cross-product test that (y, x) lies on the segment's line, done in long so large
		// coordinates don't overflow.
		return (long)(y - m_fy[i]) * (m_tx[i] - m_fx[i]) == (long)(x - m_fx[i]) * (m_ty[i] - m_fy[i]);
	}
	
	public static int[] getAll_RYX(int y, int x)
	{
		int[] r = new int[0];
		for (int i = 0; i < size(); i++)
		{
			// Collinear and inside the segment's bounding box means on the segment, end points
			// included.
			if (m_fo[i] >= 0 && line(i, y, x) && (y - m_fy[i]) * (y - m_ty[i]) <= 0 && (x - m_fx[i]) * (x - m_tx[i]) <= 0)
			{
				r = TUJLib.arrayadd(r, i);
			}
		}
		return r;
	}
	
	static bool end(int i, int z, int y, int x)
	{
		return (m_fz[i] == z && m_fy[i] == y && m_fx[i] == x) || (m_tz[i] == z && m_ty[i] == y && m_tx[i] == x);
	}
	
	/// <summary>
	/// Both arrays hold (my, mx) pairs; true when some pair of one lies within one cell of a pair
	/// of the other in both axes.
	/// </summary>
	static bool near(int[] a, int[] m)
	{
		for (int i = 0; i < a.Length; i += 2)
		{
			for (int j = 0; j < m.Length; j += 2)
			{
				if (Math.Abs(a[i] - m[j]) <= 1 && Math.Abs(a[i + 1] - m[j + 1]) <= 1)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public static int add(int ri, int fz, int fy, int fx, int tz, int ty, int tx, int si, int ym)
	{
		int[] m = Sub.getUseMeshRail(fy, fx, ty, tx);
		int fo = -1;
		// Only the first nearby station building is taken, since si stops being negative after the
		// first match.
		for (int i = 0; i < StBuild.size(); i++)
		{
			if (si < 0 && StBuild.m_st[i] >= 0 && near(new int[] { StBuild.m_my[i], StBuild.m_mx[i] }, m))
			{
				si = StBuild.m_st[i];
			}
		}
		for (int i = 0; i < size(); i++)
		{
			if (m_fo[i] < 0)
			{
				continue;
			}
			// A live segment that shares an end with the new one and lies on the same line gives
			// its form; when several qualify the last one wins.
			if ((end(i, fz, fy, fx) || end(i, tz, ty, tx)) && line(i, fy, fx) && line(i, ty, tx))
			{
				fo = m_fo[i];
			}
			if (si < 0 && near(mesh(i), m))
			{
				si = Form.m_st[m_fo[i]];
			}
		}
		// Without a form, the station found above is used, else a new one at the first mesh of the
		// segment; -1 when none can be made.
		if (fo < 0)
		{
			if (si < 0)
			{
				si = Station.add(m[0], m[1]);
			}
			if (si < 0)
			{
				return -1;
			}
			fo = Form.add(si);
		}
		// Reuses the first free slot, else grows the table by one.
		int b = Array.IndexOf(m_fo, (short)-1);
		if (b < 0)
		{
			b = size();
			resize(b + 1);
		}
		m_fo[b] = (short)fo;
		m_ri[b] = (short)ri;
		m_fz[b] = (short)fz;
		m_fy[b] = fy;
		m_fx[b] = fx;
		m_tz[b] = (short)tz;
		m_ty[b] = ty;
		m_tx[b] = tx;
		m_gym[b] = (short)ym;
		return b;
	}
	
	public static void erase(int b)
	{
		// The station is read before the form is cleared, so Station.renew still gets it.
		int fo = m_fo[b];
		int st = Form.m_st[fo];
		m_fo[b] = -1;
		// When no segment is left on the form, trains heading for it lose it and the form slot is
		// freed.
		if (Array.IndexOf(m_fo, (short)fo) < 0)
		{
			for (int i = 0; i < Train.m_NF.Length; i++)
			{
				if (Train.m_NF[i] == fo)
				{
					Train.m_NF[i] = -1;
				}
			}
			Form.m_ari[fo] = -1;
			Form.m_st[fo] = -1;
		}
		Station.renew(st);
	}
}
