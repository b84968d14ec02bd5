/*
 * Keeps stations in parallel arrays, with a negative m_y marking a free slot and at most m_max
 * valid stations. Each station's anchor mesh is kept on one of its buildings or FoBuild meshes,
 * and renew frees the station once none remain. Names live in fixed 16-byte blocks, and passenger
 * counts roll over monthly.
 */
using System;

public static class Station
{
	public static short m_max;
	public static short[] m_y = new short[0];
	public static short[] m_x = new short[0];
	public static int[] m_PDH = new int[0];
	public static int[] m_PDO = new int[0];
	public static int[] m_PLM = new int[0];
	public static int[] m_PTM = new int[0];
	public static sbyte[] m_sName = new sbyte[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_y, n);
		Array.Resize(ref m_x, n);
		Array.Resize(ref m_PDH, n);
		Array.Resize(ref m_PDO, n);
		Array.Resize(ref m_PLM, n);
		Array.Resize(ref m_PTM, n);
		// Name storage is 16 bytes per station, so station s occupies s*16..s*16+15.
		Array.Resize(ref m_sName, n * 16);
		for (; o < n; o++)
		{
			m_y[o] = -1;
		}
	}
	
	public static int size()
	{
		return m_y.Length;
	}
	
	public static byte isValid(int i)
	{
		return (byte)(m_y[i] >= 0 ? 1 : 0);
	}
	
	public static int addStBuild(int my, int mx, int si, int ym)
	{
		// A negative si creates a new station at the mesh. When the cap is reached, -1 is returned
		// and no building is added.
		if (si < 0)
		{
			si = add(my, mx);
		}
		else if (si >= size() || isValid(si) == 0)
		{
			return -1;
		}
		if (si < 0)
		{
			return -1;
		}
		int b = Array.IndexOf(StBuild.m_st, (short)-1);
		if (b < 0)
		{
			b = StBuild.size();
			StBuild.resize(b + 1);
		}
		StBuild.m_st[b] = (short)si;
		StBuild.m_my[b] = (short)my;
		StBuild.m_mx[b] = (short)mx;
		StBuild.m_gym[b] = (short)ym;
		return b;
	}
	
	public static void removeStBuild(int my, int mx)
	{
		for (int i = 0; i < StBuild.size(); i++)
		{
			int st = StBuild.m_st[i];
			if (st >= 0 && StBuild.m_my[i] == my && StBuild.m_mx[i] == mx)
			{
				StBuild.m_st[i] = -1;
				renew(st);
			}
		}
	}
	
	// keeps the anchor on a mesh of the station, moves it, or frees the station when nothing is left
	public static void renew(int st)
	{
		int y = -1;
		int x = -1;
		for (int i = 0; i < StBuild.size(); i++)
		{
			if (StBuild.m_st[i] == st)
			{
				y = StBuild.m_my[i];
				x = StBuild.m_mx[i];
				if (y == m_y[st] && x == m_x[st])
				{
					return;
				}
			}
		}
		for (int i = 0; i < FoBuild.size(); i++)
		{
			if (FoBuild.m_fo[i] >= 0 && Form.m_st[FoBuild.m_fo[i]] == st)
			{
				int[] a = FoBuild.mesh(i);
				if (TUJLib.searchIndex2(a, m_y[st], m_x[st]) >= 0)
				{
					return;
				}
				// The fallback anchor is the last building of the station, or else the first mesh
				// of its first FoBuild. If neither exists, y stays -1 and the station becomes
				// free.
				if (y < 0 && a.Length > 0)
				{
					y = a[0];
					x = a[1];
				}
			}
		}
		m_y[st] = (short)y;
		m_x[st] = (short)x;
	}
	
	public static int searchIndex_myx(int my, int mx)
	{
		for (int i = 0; i < m_y.Length; i++)
		{
			if (m_y[i] == my && m_x[i] == mx)
			{
				return i;
			}
		}
		return -1;
	}
	
	public static J_String getName(int st)
	{
		if (st < 0)
		{
			return new J_String("");
		}
		int n = 0;
		// A name ends at its first zero byte or after 16 bytes.
		while (n < 16 && m_sName[st * 16 + n] != 0)
		{
			n++;
		}
		return new J_String(m_sName, st * 16, n);
	}
	
	public static int add(int my, int mx)
	{
		int c = 0;
		for (int i = 0; i < size(); i++)
		{
			c += isValid(i);
		}
		// Valid stations are counted on every call, so an m_max of 0 blocks every add.
		if (c >= m_max)
		{
			return -1;
		}
		int s = Array.IndexOf(m_y, (short)-1);
		if (s < 0)
		{
			s = size();
			resize(s + 1);
		}
		m_y[s] = (short)my;
		m_x[s] = (short)mx;
		m_PDH[s] = m_PDO[s] = m_PLM[s] = m_PTM[s] = 0;
		// The default name is "St." plus the one-based slot, so slot 0 becomes "St.1", cut to 16
		// bytes and padded with zeros.
		byte[] a = System.Text.Encoding.ASCII.GetBytes("St." + (s + 1));
		for (int i = 0; i < 16; i++)
		{
			m_sName[s * 16 + i] = (sbyte)(i < a.Length ? a[i] : 0);
		}
		return s;
	}
	
	public static void renewMonth()
	{
		for (int i = 0; i < size(); i++)
		{
			// This month's count becomes last month's, and a new month starts at zero.
			m_PLM[i] = m_PTM[i];
			m_PTM[i] = 0;
		}
	}
}
