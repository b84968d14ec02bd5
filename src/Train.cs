/*
 * Simulates trains as rows of cars on rail segments. Per-train data lives in parallel arrays
 * indexed by train number, where m_n[n] equals n when in use and -1 when free. Each car is a row
 * in Train_rs that holds its owning train, a rail reference and a distance. A rail reference keeps
 * the rail index in its low 14 bits and a direction flag in bit 14. A car's reference points
 * against its travel, so its distance is what remains to the rail end it is heading for. arrange
 * places a train, advance and moveRail move it, searchForm finds the next stop point ahead, and
 * each placement change ends with occupy, which rewrites block occupancy in Heisoku and renews
 * signals.
 */
using System;

public static class Train
{
	public static short m_max;
	public static short[] m_n = new short[0];
	public static sbyte[] m_rc = new sbyte[0];
	/// <summary>
	/// These are the head and tail rows of the train's block in Train_rs. row() walks downward when
	/// the tail row is below the head row, which happens after reverse.
	/// </summary>
	public static short[] m_rs = new short[0];
	public static short[] m_re = new short[0];
	/// <summary>
	/// m_NF is the form index of the next stop (-1 for none, and -2 makes moveRail skip
	/// searchForm). m_NP is the remaining distance to the stop point in um, counted from the head.
	/// </summary>
	public static short[] m_NF = new short[0];
	public static long[] m_NP = new long[0];
	public static int[] m_SP = new int[0];
	/// <summary>
	/// The passenger tables hold 16 slots per train, at indices n * 16 to n * 16 + 15.
	/// </summary>
	public static short[] m_aSS = new short[0];
	public static short[] m_aPaH = new short[0];
	public static short[] m_aPaO = new short[0];
	public static long[] m_aMS = new long[0];
	public static sbyte[] m_Typ = new sbyte[0];
	public static int[] m_Clr = new int[0];
	public static long[] m_IncomeD = new long[0];
	public static long[] m_IncomeM = new long[0];
	public static long[] m_IncomeY = new long[0];
	
	// car length in um
	const long CAR = 20000000L;
	static readonly int[] m_iaPA = { 1, 253, 44, 83, 239, 128, 37, 255 };
	static readonly int[] m_iaPB = { 1, 232, 37, 64, 169, 83, 22, 139 };
	
	public static void resize(int n)
	{
		Train.m_n = Train_rs.grow(Train.m_n, n, (short)-1);
		Train.m_rc = Train_rs.grow(Train.m_rc, n, (sbyte)0);
		Train.m_rs = Train_rs.grow(Train.m_rs, n, (short)0);
		Train.m_re = Train_rs.grow(Train.m_re, n, (short)0);
		Train.m_NF = Train_rs.grow(Train.m_NF, n, (short)-1);
		Train.m_NP = Train_rs.grow(Train.m_NP, n, 0L);
		Train.m_SP = Train_rs.grow(Train.m_SP, n, 0);
		Train.m_aSS = Train_rs.grow(Train.m_aSS, n * 16, (short)0);
		Train.m_aPaH = Train_rs.grow(Train.m_aPaH, n * 16, (short)0);
		Train.m_aPaO = Train_rs.grow(Train.m_aPaO, n * 16, (short)0);
		Train.m_aMS = Train_rs.grow(Train.m_aMS, n * 16, 0L);
		Train.m_Typ = Train_rs.grow(Train.m_Typ, n, (sbyte)0);
		Train.m_Clr = Train_rs.grow(Train.m_Clr, n, 0);
		Train.m_IncomeD = Train_rs.grow(Train.m_IncomeD, n, 0L);
		Train.m_IncomeM = Train_rs.grow(Train.m_IncomeM, n, 0L);
		Train.m_IncomeY = Train_rs.grow(Train.m_IncomeY, n, 0L);
	}
	
	public static int size()
	{
		return Train.m_n.Length;
	}
	
	// Train_rs row of car c (0 = head)
	static int row(int i, int c)
	{
		// Rows are contiguous, so car c is c rows from m_rs toward m_re.
		return Train.m_rs[i] + (Train.m_re[i] < Train.m_rs[i] ? -c : c);
	}
	
	static long um(long dy, long dx)
	{
		// Converts a map distance to um, with one map unit counting as 1,000,000 um, so CAR spans
		// 20 units.
		return (long)(Math.Sqrt(dy * dy + dx * dx) * 1000000.0);
	}
	
	// {start y, start x, end y, end x} of ref r
	static int[] ends(int r)
	{
		// Bit 14 chooses the orientation. When it is set, start and end are swapped, so r ^ 16384
		// names the same rail run the other way.
		int k = r & 16383;
		if ((r & 16384) == 0)
		{
			return new int[] { Rail.m_iFY[k], Rail.m_iFX[k], Rail.m_iTY[k], Rail.m_iTX[k] };
		}
		return new int[] { Rail.m_iTY[k], Rail.m_iTX[k], Rail.m_iFY[k], Rail.m_iFX[k] };
	}
	
	static long lenUm(int r)
	{
		int[] e = Train.ends(r);
		return Train.um(e[2] - e[0], e[3] - e[1]);
	}
	
	// R point p um from start(r) toward end(r)
	static int[] pt(int r, long p)
	{
		int[] e = Train.ends(r);
		long l = Train.lenUm(r);
		// Uses linear interpolation in integers. On a rail from (0, 0) to (0, 100), 100,000,000 um
		// long, p = 25,000,000 gives (0, 25).
		return new int[] { e[0] + (int)((e[2] - e[0]) * p / l), e[1] + (int)((e[3] - e[1]) * p / l) };
	}
	
	// {ref, p} of the front of car c; c == rc: rear of the tail car
	static long[] car(int i, int c)
	{
		// Car c's front is its own row. For c == rc the tail row is used and the point is moved
		// one car length further from start(a). It crosses onto getConnect(a, 0) when it passes
		// the rail end, and is otherwise held at that end.
		int r = Train.row(i, Math.Min(c, Train.m_rc[i] - 1));
		long a = Train_rs.m_ari[r], p = Train_rs.m_arp[r];
		if (c == Train.m_rc[i])
		{
			long l = Train.lenUm((int)a);
			int b = Rail.getConnect((int)a, 0);
			p += CAR;
			if (p > l && b >= 0)
			{
				a = b;
				p -= l;
			}
			else if (p > l)
			{
				p = l;
			}
		}
		return new long[] { a, p };
	}
	
	static void renewCarZYX(int i)
	{
		for (int c = 0; c < Train.m_rc[i]; c++)
		{
			int r = Train.row(i, c);
			int[] p = Train.pt(Train_rs.m_ari[r], Train_rs.m_arp[r]);
			Train_rs.m_ay[r] = p[0];
			Train_rs.m_ax[r] = p[1];
			Train_rs.m_az[r] = Rail.getZ(Train_rs.m_ari[r] & 16383, p[0], p[1]);
		}
	}
	
	static void occupy()
	{
		// Occupancy is rebuilt from scratch: every block is cleared, then each placed car marks
		// the block of its rail with its train. A later row overwrites an earlier one on the same
		// block.
		for (int h = 0; h < Heisoku.m_ti.Length; h++)
		{
			Heisoku.m_ti[h] = -1;
		}
		for (int r = 0; r < Train_rs.m_ac.Length; r++)
		{
			if (Train_rs.m_ac[r] >= 0 && Train_rs.m_ari[r] >= 0 && Rail.m_iHS[Train_rs.m_ari[r] & 16383] >= 0)
			{
				Heisoku.m_ti[Rail.m_iHS[Train_rs.m_ari[r] & 16383]] = Train_rs.m_ac[r];
			}
		}
		Heisoku.renewSignal();
	}
	
	static void unplace(int i)
	{
		for (int c = 0; c < Train.m_rc[i]; c++)
		{
			Train_rs.m_ari[Train.row(i, c)] = -1;
			Train_rs.m_arp[Train.row(i, c)] = 0;
		}
		// Also clears speed and stop target, so a re-placed train starts at rest with no stop.
		Train.m_SP[i] = 0;
		Train.m_NF[i] = -1;
		Train.m_NP[i] = 0;
	}
	
	public static int add(int n, int typ, int clr, int rc, int ym)
	{
		// Fails with -1 for a number outside 0 to m_max - 1 or one already in use.
		if (n < 0 || n >= Train.m_max || (n < Train.size() && Train.m_n[n] >= 0))
		{
			return -1;
		}
		if (n >= Train.size())
		{
			Train.resize(n + 1);
		}
		int s = 0;
		int l = Train_rs.m_ac.Length;
		// Finds the lowest run of rc free rows, with rows past the table's end counting as free.
		// On an occupied row the search restarts just after it. With m_ac = {0, -1, 1, -1, -1} and
		// rc = 2, row 0 moves s to 1, row 2 moves s to 3, and rows 3 and 4 are taken.
		for (int j = 0; j < rc; j++)
		{
			if (s + j < l && Train_rs.m_ac[s + j] >= 0)
			{
				s += j + 1;
				j = -1;
			}
		}
		if (s + rc > l)
		{
			Train_rs.resize(s + rc);
		}
		for (int j = s; j < s + rc; j++)
		{
			Train_rs.m_ac[j] = (short)n;
			Train_rs.m_gym[j] = (short)ym;
			Train_rs.m_ari[j] = -1;
		}
		Train.m_n[n] = (short)n;
		Train.m_Typ[n] = (sbyte)typ;
		Train.m_Clr[n] = clr;
		Train.m_rc[n] = (sbyte)rc;
		Train.m_rs[n] = (short)s;
		// The head is the lowest row of the block and the tail the highest.
		Train.m_re[n] = (short)(s + rc - 1);
		Train.unplace(n);
		Train.m_IncomeD[n] = Train.m_IncomeM[n] = Train.m_IncomeY[n] = 0;
		return n;
	}
	
	public static void sell(int n)
	{
		for (int c = 0; c < Train.m_rc[n]; c++)
		{
			Train_rs.m_ac[Train.row(n, c)] = -1;
		}
		Train.unplace(n);
		Train.m_n[n] = -1;
		for (int k = n * 16; k < n * 16 + 16; k++)
		{
			Train.m_aPaH[k] = Train.m_aPaO[k] = 0;
		}
		Train.occupy();
	}
	
	public static int getValue(int n, int ym)
	{
		int t = Train.m_Typ[n];
		// Computes a per-car base price from the type. 1 << t / 8 doubles it for every 8 type
		// numbers, and t % 8 picks one entry from each table. The arithmetic runs left to right in
		// integers, so each division truncates.
		long p = (1 << t / 8) * 256 * Train.m_iaPA[t % 8] / Train.m_iaPB[t % 8] * 20000L / 256000L * 2500L;
		long v = 0;
		for (int c = 0; c < Train.m_rc[n]; c++)
		{
			// Each car loses value with ym minus its m_gym, capped at 96. A difference of 0 keeps
			// the full price, and 96 or more keeps 24/120, a fifth.
			v += p * (120 - Math.Min(ym - Train_rs.m_gym[Train.row(n, c)], 96)) / 120;
		}
		return (int)v;
	}
	
	public static byte isArrange(int i)
	{
		// A train counts as placed when it is in use and its head row has a rail reference.
		return (byte)(Train.m_n[i] >= 0 && Train_rs.m_ari[Train.m_rs[i]] >= 0 ? 1 : 0);
	}
	
	public static byte isElevated(int i)
	{
		return Rail.isElevated(Train_rs.m_ari[Train.m_rs[i]] & 16383);
	}
	
	public static int getRI(int i, int c)
	{
		return Train_rs.m_ari[Train.row(i, c)];
	}
	
	public static int getRY(int i, int c)
	{
		long[] a = Train.car(i, c);
		return Train.pt((int)a[0], a[1])[0];
	}
	
	public static int getRX(int i, int c)
	{
		long[] a = Train.car(i, c);
		return Train.pt((int)a[0], a[1])[1];
	}
	
	public static int getRCY(int i, int c)
	{
		return (Train.getRY(i, c) + Train.getRY(i, c + 1)) / 2;
	}
	
	public static int getRCX(int i, int c)
	{
		return (Train.getRX(i, c) + Train.getRX(i, c + 1)) / 2;
	}
	
	public static int getMaxSP_km(int i)
	{
		return 60 + 5 * Train.m_Typ[i];
	}
	
	public static int getMaxSP_um(int i)
	{
		// 2500 / 9 equals 1,000,000,000 um per km over 3,600,000 ms per hour, so the result is in
		// um per millisecond. Type 0 gives 60 * 2500 / 9 = 16666.
		return Train.getMaxSP_km(i) * 2500 / 9;
	}
	
	public static int getAcceleration(int i)
	{
		return 1;
	}
	
	public static int length_cm(int i)
	{
		return Train.m_rc[i] * 2000;
	}
	
	public static int getCapacity(int n)
	{
		return Train.m_rc[n] * 200;
	}
	
	public static int getTakeP(int n)
	{
		int p = 0;
		for (int k = n * 16; k < n * 16 + 16; k++)
		{
			p += Train.m_aPaH[k] + Train.m_aPaO[k];
		}
		return p;
	}
	
	public static int getTakeRate(int n)
	{
		return Train.getTakeP(n) * 100 / (Train.m_rc[n] * 100);
	}
	
	public static int searchTakeIndex(int n)
	{
		for (int k = 0; k < 16; k++)
		{
			// Returns the first slot whose two counts sum to zero, or -1 when none of the 16 does.
			if (Train.m_aPaH[n * 16 + k] + Train.m_aPaO[n * 16 + k] == 0)
			{
				return k;
			}
		}
		return -1;
	}
	
	public static int searchStIndex(int n)
	{
		return Train.m_NF[n] >= 0 ? Train.m_NF[n] : -1;
	}
	
	public static void arrive(int i, int t, int fo)
	{
		Form.m_ari[fo] = (short)i;
		// Packs t into the high 32 bits and zeroes the low half, which leave fills later.
		Form.m_arp[fo] = (long)t << 32;
	}
	
	public static void leave(int i, int t)
	{
		int fo = Train.m_NF[i];
		if (Form.m_ari[fo] == i)
		{
			// Keeps the high half written by arrive and replaces the low 32 bits with t, but only
			// while the form still names this train.
			Form.m_arp[fo] = (Form.m_arp[fo] & -4294967296L) | (uint)t;
		}
	}
	
	public static void renewRZYX()
	{
		for (int i = 0; i < Train.size(); i++)
		{
			if (Train.isArrange(i) != 0)
			{
				Train.renewCarZYX(i);
			}
		}
	}
	
	public static void renewHeisoku()
	{
		for (int r = 0; r < Train_rs.m_ac.Length; r++)
		{
			int a = Train_rs.m_ari[r];
			int y = Train_rs.m_ay[r];
			int x = Train_rs.m_ax[r];
			if (Train_rs.m_ac[r] < 0 || a < 0)
			{
				continue;
			}
			// A car whose rail is still valid, and whose computed point is within one unit of its
			// stored point, keeps its place.
			if (Rail.isValid(a & 16383) != 0)
			{
				int[] p = Train.pt(a, Train_rs.m_arp[r]);
				if (Math.Abs(p[0] - y) <= 1 && Math.Abs(p[1] - x) <= 1)
				{
					continue;
				}
			}
			// re-seat on the rail now holding the point, same direction
			int[] e = Train.ends(a);
			// Otherwise the rail is looked up again at the car's stored z, y and x.
			int[] ks = Rail.getAll_RZYX(Train_rs.m_az[r], y, x);
			int n = -1;
			for (int j = 0; ks != null && j < ks.Length; j++)
			{
				int[] f = Train.ends(ks[j]);
				long dy = f[2] - f[0], dx = f[3] - f[1], vy = e[2] - e[0], vx = e[3] - e[1];
				// A candidate is accepted when it is parallel to the old direction (zero cross
				// product). Bit 14 is set when it points the opposite way (negative dot product),
				// so the car keeps its heading. The last parallel candidate wins.
				if (dy * vx == dx * vy)
				{
					n = ks[j] | (dy * vy + dx * vx < 0 ? 16384 : 0);
				}
			}
			if (n < 0)
			{
				// One car without a rail unplaces its whole train.
				Train.unplace(Train_rs.m_ac[r]);
				continue;
			}
			e = Train.ends(n);
			Train_rs.m_ari[r] = (short)n;
			// The distance is measured from start(n), which is how m_arp counts for the stored
			// reference.
			Train_rs.m_arp[r] = Train.um(y - e[0], x - e[1]);
		}
		Train.occupy();
	}
	
	public static void setNonPlacement_Rail(int[] a)
	{
		for (int r = 0; r < Train_rs.m_ac.Length; r++)
		{
			// Entries of a are 5 ints wide with the rail index first. The loop stops once the car
			// has been unplaced.
			for (int j = 0; Train_rs.m_ari[r] >= 0 && j < a.Length; j += 5)
			{
				if (Train_rs.m_ac[r] >= 0 && (Train_rs.m_ari[r] & 16383) == a[j])
				{
					Train.unplace(Train_rs.m_ac[r]);
				}
			}
		}
		Train.occupy();
	}
	
	public static byte isOnTheWay(int i)
	{
		if (Train.m_NF[i] != -1 && Train.m_NP[i] <= 0)
		{
			return 0;
		}
		return (byte)(Train_rs.m_arp[Train.m_rs[i]] > 0 ? 1 : 0);
	}
	
	public static byte advance(int i, long dist)
	{
		int n = Train.m_rc[i];
		int h = Train.m_rs[i];
		// The step is clamped to 0 and to the head's remaining distance, so the head halts at its
		// rail end until moveRail supplies the next rail. When there is a stop target, it is also
		// clamped to the distance left to the stop point.
		long d = Math.Max(0, Math.Min(dist, Train_rs.m_arp[h]));
		if (Train.m_NF[i] != -1)
		{
			d = Math.Min(d, Math.Max(0, Train.m_NP[i]));
			Train.m_NP[i] -= d;
		}
		int[] o = new int[n];
		bool ch = false;
		for (int c = 0; c < n; c++)
		{
			int r = Train.row(i, c);
			o[c] = Train_rs.m_ari[r];
			Train_rs.m_arp[r] -= d;
			// a car past its rail end moves onto the next rail of the cars ahead
			for (int j = c; Train_rs.m_arp[r] < 0 && j > 0; ch = true)
			{
				while (--j > 0 && o[j] == Train_rs.m_ari[r])
				{
				}
				Train_rs.m_ari[r] = (short)o[j];
				Train_rs.m_arp[r] += Train.lenUm(o[j]);
			}
		}
		Train.renewCarZYX(i);
		if (ch)
		{
			Train.occupy();
		}
		// Returns 1 when the head has no distance left on its rail or to its stop point.
		return (byte)(Train_rs.m_arp[h] == 0 || (Train.m_NF[i] != -1 && Train.m_NP[i] <= 0) ? 1 : 0);
	}
	
	public static int researchNextCount(int ms)
	{
		// Returns the number of time steps until the next train reaches a rail end, a stop point
		// or top speed. The result is capped at ms and is at least 1.
		double s = ms;
		for (int i = 0; i < Train.size(); i++)
		{
			if (Train.isArrange(i) == 0)
			{
				continue;
			}
			double v = Train.m_SP[i], m = Train.getMaxSP_um(i), a = m > v ? Train.getAcceleration(i) : 0, t;
			double D = Train_rs.m_arp[Train.m_rs[i]];
			if (Train.m_NF[i] != -1)
			{
				D = Math.Min(D, Train.m_NP[i]);
			}
			if (v < 0)
			{
				// A negative speed yields -v steps.
				t = -v;
			}
			else if (D <= 0)
			{
				t = v > 0 ? 1 : ms;
			}
			else if (a > 0)
			{
				// Under constant acceleration a, the distance after t steps is v t + a t² / 2.
				// Solving for D gives (sqrt(v² + 2aD) - v) / a, and (m - v) / a is when top speed
				// is reached. From rest with a = 1 and D = 50, this is sqrt(100) = 10 steps.
				t = Math.Min(Math.Ceiling((Math.Sqrt(v * v + 2 * a * D) - v) / a), Math.Ceiling((m - v) / a));
			}
			else
			{
				t = v > 0 ? Math.Ceiling(D / v) : ms;
			}
			s = Math.Min(s, Math.Max(1, t));
		}
		return (int)s;
	}
	
	public static void moveRail(int ti, int r)
	{
		int h = Train.m_rs[ti];
		int hs = Rail.m_iHS[r & 16383];
		// The move is refused, and the train stopped, when the new rail lies in a different block
		// that another train occupies. In that case the head keeps its stored reference and
		// distance.
		if (hs >= 0 && hs != Rail.m_iHS[Train_rs.m_ari[h] & 16383] && Heisoku.m_ti[hs] >= 0 && Heisoku.m_ti[hs] != ti)
		{
			Train.m_SP[ti] = 0;
			return;
		}
		Train_rs.m_ari[h] = (short)r;
		// The head enters at the far end of r, with the rail's full length still ahead.
		Train_rs.m_arp[h] = Train.lenUm(r);
		Train.renewCarZYX(ti);
		Train.occupy();
		// A stop target of -2 keeps its value instead of being searched again.
		if (Train.m_NF[ti] != -2)
		{
			Train.searchForm(ti);
		}
	}
	
	public static void reverse(int i, int mode)
	{
		int n = Train.m_rc[i];
		// Each car row takes its own rear end: the front of the car behind, or e for the tail. The
		// reference is flipped in direction and the distance mirrored. Swapping m_rs and m_re then
		// makes the old tail the head, so every car front sits at its old rear.
		long[] e = Train.car(i, n);
		for (int c = 0; c < n; c++)
		{
			long[] a = c < n - 1 ? Train.car(i, c + 1) : e;
			Train_rs.m_ari[Train.row(i, c)] = (short)(a[0] ^ 16384);
			Train_rs.m_arp[Train.row(i, c)] = Train.lenUm((int)a[0]) - a[1];
		}
		short s = Train.m_rs[i];
		Train.m_rs[i] = Train.m_re[i];
		Train.m_re[i] = s;
		Train.renewCarZYX(i);
		Train.occupy();
		if (mode == 1)
		{
			Train.m_SP[i] = 0;
			Train.m_NP[i] = 0;
			Train.searchForm(i);
		}
	}
	
	// interval {pa, pb} in um from start(f) of platform row b lying on rail f, or null
	static long[] seg(int f, int b)
	{
		// The platform must lie at the rail's height at its from-point, and both its ends must be
		// on the rail's line. Points behind start(f) count as 0, and points past the end count as
		// the rail length.
		if (FoBuild.isValid(b) == 0 || Rail.getZ(f & 16383, FoBuild.m_fy[b], FoBuild.m_fx[b]) != FoBuild.m_fz[b])
		{
			return null;
		}
		int[] e = Train.ends(f);
		int[] q = { FoBuild.m_fy[b], FoBuild.m_fx[b], FoBuild.m_ty[b], FoBuild.m_tx[b] };
		long dy = e[2] - e[0], dx = e[3] - e[1], l = Train.lenUm(f), pa = l, pb = 0;
		for (int j = 0; j < 4; j += 2)
		{
			long y = q[j] - e[0], x = q[j + 1] - e[1];
			if (y * dx != x * dy)
			{
				return null;
			}
			long u = y * dy + x * dx < 0 ? 0 : Math.Min(l, Train.um(y, x));
			pa = Math.Min(pa, u);
			pb = Math.Max(pb, u);
		}
		// A platform that touches the rail at one point, or not at all, gives null.
		return pb > pa ? new long[] { pa, pb } : null;
	}
	
	public static void searchForm(int i)
	{
		Train.m_NF[i] = -1;
		int h = Train.m_rs[i];
		// Flipping the head's reference gives the rail in travel direction, so pos is the head's
		// distance from its start, and off = -pos makes every result relative to the head. A head
		// with 30,000,000 um left on a 100,000,000 um rail has pos 70,000,000. A platform ending
		// at 90,000,000 then gives m_NP = 20,000,000.
		int f = Train_rs.m_ari[h] ^ 16384;
		int f0 = f;
		long pos = Train.lenUm(f) - Train_rs.m_arp[h], off = -pos;
		for (int n = 0; n < 32; n++)
		{
			long e = -1;
			int fo = -1;
			for (int b = 0; b < FoBuild.size(); b++)
			{
				long[] s = Train.seg(f, b);
				// Picks the platform whose far end is nearest ahead. On the head's own rail, only
				// ends beyond the head count.
				if (s != null && s[1] > (n == 0 ? pos : 0) && (fo < 0 || s[1] < e))
				{
					e = s[1];
					fo = FoBuild.m_fo[b];
				}
			}
			// the stop point is the far end of the run of that form's platforms
			for (int g = fo; g >= 0; )
			{
				g = -1;
				for (int b = 0; b < FoBuild.size(); b++)
				{
					long[] s = Train.seg(f, b);
					if (s != null && FoBuild.m_fo[b] == fo && s[0] <= e && s[1] > e)
					{
						e = s[1];
						g = 0;
					}
				}
				int c = Rail.getConnect(f, 0);
				// A run that reaches the rail end continues onto the next rail when the rail has
				// no second connection and does not lead back to f0. Each such step uses up one of
				// the 32 rails.
				if (g < 0 && e == Train.lenUm(f) && Rail.getConnect(f, 1) < 0 && c >= 0 && c != f0 && n++ < 32)
				{
					off += e;
					f = c;
					e = 0;
					g = 0;
				}
			}
			if (fo >= 0)
			{
				Train.m_NF[i] = (short)fo;
				Train.m_NP[i] = off + e;
				return;
			}
			// Without a platform, the search moves to the next rail under the same conditions. It
			// gives up at a second connection, a dead end or a return to f0.
			int d = Rail.getConnect(f, 0);
			if (Rail.getConnect(f, 1) >= 0 || d < 0 || d == f0)
			{
				return;
			}
			off += Train.lenUm(f);
			f = d;
		}
	}
	
	public static byte arrange(int t, int z, int y, int x, int vy, int vx)
	{
		int[] ks = Rail.getAll_RZYX(z, y, x);
		if (t < 0 || t >= Train.size() || Train.m_n[t] < 0 || Train.isArrange(t) != 0 || ks == null)
		{
			return 0;
		}
		for (int j = 0; j < ks.Length * 2; j++)
		{
			int f = ks[j / 2] | (j & 1) << 14;
			int[] e = Train.ends(f);
			long dy = e[2] - e[0], dx = e[3] - e[1];
			// An orientation is skipped unless it is parallel to (vy, vx) and points the same way.
			// It is also skipped when the point is the rail's end point.
			if (dy * vx != dx * vy || dy * vy + dx * vx <= 0 || (e[2] == y && e[3] == x))
			{
				continue;
			}
			// the tail's rear at P, the cars ahead along f and its straight continuations
			int n = Train.m_rc[t];
			long u0 = Train.um(y - e[0], x - e[1]), C = 0;
			for (int c = n - 1; c >= 0; c--)
			{
				// Car c's front lies (n - c) car lengths ahead of the tail's rear. With two cars
				// and u0 = 10,000,000 on a 100,000,000 um rail, the tail front is at 30,000,000
				// and the head front at 50,000,000. These are stored as 70,000,000 and 50,000,000
				// left.
				long u = u0 + (n - c) * CAR;
				while (u > C + Train.lenUm(f))
				{
					C += Train.lenUm(f);
					f = Rail.getConnect(f, 0);
					// Running out of connected rail aborts the whole placement and leaves the
					// train unplaced.
					if (f < 0)
					{
						Train.unplace(t);
						return 0;
					}
				}
				Train_rs.m_ari[Train.row(t, c)] = (short)(f ^ 16384);
				Train_rs.m_arp[Train.row(t, c)] = C + Train.lenUm(f) - u;
			}
			Train.m_SP[t] = 0;
			Train.m_NP[t] = 0;
			Train.renewCarZYX(t);
			Train.occupy();
			Train.searchForm(t);
			return 1;
		}
		return 0;
	}
}
