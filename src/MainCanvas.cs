/*
 * Runs a tile-map railway simulation on a canvas. It turns keypad bits into per-key press phases,
 * advances simulated time so that trains move, wait and exchange passengers with the 5×5 map
 * blocks around stations, and moves money between the fund and the asset and expense counters as
 * land, trains, rails, platforms and stations are bought or sold. It also grows towns on the map,
 * builds 3D primitives from face tables, draws the 2D map, handles cursor, list and dialog input,
 * and reads and writes length-prefixed arrays. The state lives in indexed arrays (m_sba, m_swa,
 * m_sdwa, m_la), in the row-major grids m_sbaMapTyp and m_sdwaMapIdx, and in the static tables of
 * Train, Station, Rail and the other stores. setMapSize must run before any grid access. nextFrame
 * drives advanceTrain and, at each hour boundary, renewPassenger and develop.
 */
using System;

partial class MainCanvas : Canvas
{
	/// <summary>
	/// Copies the native string into the shared static m_sIME and sets m_b2IME to 3 as a marker
	/// that a new value is waiting.
	/// </summary>
	public override unsafe void processIMEEvent(sbyte* s)
	{
		MainCanvas.m_sIME.op_Assign(s);
		MainCanvas.m_b2IME = 3;
	}
	
	/// <summary>
	/// Fills the 19 keypad bit masks that m_scanKey tests in index order, so index i in m_sbaKey
	/// and m_swaKey always means the key whose mask is m_iaKA[i]. In this file 0–3 are read as the
	/// four cursor keys, 4 as confirm (result 1) and 5 as cancel (result -1).
	/// </summary>
	public void initKey()
	{
		MainCanvas.m_iaKA[0] = 131072;
		MainCanvas.m_iaKA[1] = 524288;
		MainCanvas.m_iaKA[2] = 65536;
		MainCanvas.m_iaKA[3] = 262144;
		MainCanvas.m_iaKA[4] = 1048576;
		// This mask holds two bits, the bits of entries 7 and 9, so m_scanKey treats key 5 as held
		// when either bit is set.
		MainCanvas.m_iaKA[5] = 2097153;
		MainCanvas.m_iaKA[6] = 1024;
		MainCanvas.m_iaKA[7] = 2097152;
		MainCanvas.m_iaKA[8] = 4194304;
		MainCanvas.m_iaKA[9] = 1;
		MainCanvas.m_iaKA[10] = 2;
		MainCanvas.m_iaKA[11] = 4;
		MainCanvas.m_iaKA[12] = 8;
		MainCanvas.m_iaKA[13] = 16;
		MainCanvas.m_iaKA[14] = 32;
		MainCanvas.m_iaKA[15] = 64;
		MainCanvas.m_iaKA[16] = 128;
		MainCanvas.m_iaKA[17] = 256;
		MainCanvas.m_iaKA[18] = 512;
	}
	
	/// <summary>
	/// Fonts depend only on the smaller screen side, cached in the static DJFont.m_iScr. A zero
	/// side (no layout yet) returns 0 and loads nothing. An unchanged side returns 1 without
	/// reloading. Otherwise the three fonts are rebuilt at sizes 3, 2 and 1.
	/// </summary>
	public byte initFont()
	{
		int i;
		if (this.getHeight() < this.getWidth())
		{
			i = this.getHeight();
		}
		else
		{
			i = this.getWidth();
		}
		byte result;
		if (i == 0)
		{
			result = 0;
		}
		else if (DJFont.m_iScr == i)
		{
			result = 1;
		}
		else
		{
			DJFont.m_iScr = i;
			this.m_fontM = DJFont.getFont(3);
			this.m_fontS = DJFont.getFont(2);
			this.m_fontT = DJFont.getFont(1);
			result = 1;
		}
		return result;
	}
	
	/// <summary>
	/// Per-key state machine. m_sbaKey is 0 released, 1 on the first scan held, 2 while held, and 3
	/// on an auto-repeat tick. While held, m_swaKey sums elapsed ms. Once it reaches 144 it drops
	/// to 128 and the phase is 3, so the first repeat comes 144 ms after the press and later
	/// repeats come every 16 ms. Callers test "&amp; 1" to accept both press and repeat, "== 1" for
	/// the press only, and "&gt; 0" for any held phase.
	/// </summary>
	public int m_scanKey(int ms)
	{
		int keypadState = this.getKeypadState();
		for (int i = 0; i < 19; i++)
		{
			if ((keypadState & MainCanvas.m_iaKA[i]) == 0)
			{
				// On release, a positive hold time is zeroed first. From then on the value counts
				// released time downward as a negative number.
				if (MainCanvas.m_swaKey[i] > 0)
				{
					MainCanvas.m_swaKey[i] = 0;
				}
				else
				{
					int num;
					// Clamps the step so the short stops at -32768 instead of wrapping. For
					// example, -32760 with ms 20 subtracts only 8.
					if (ms < MainCanvas.m_swaKey[i] + 32768)
					{
						num = ms;
					}
					else
					{
						num = MainCanvas.m_swaKey[i] + 32768;
					}
					MainCanvas.m_swaKey[i] = (short)(MainCanvas.m_swaKey[i] - num);
				}
				MainCanvas.m_sbaKey[i] = 0;
			}
			else if (MainCanvas.m_sbaKey[i] == 0)
			{
				MainCanvas.m_sbaKey[i] = 1;
				MainCanvas.m_swaKey[i] = 0;
			}
			else
			{
				MainCanvas.m_swaKey[i] = (short)(MainCanvas.m_swaKey[i] + ms);
				MainCanvas.m_sbaKey[i] = 2;
				if (MainCanvas.m_swaKey[i] >= 144)
				{
					MainCanvas.m_swaKey[i] = 128;
					MainCanvas.m_sbaKey[i] = 3;
				}
			}
		}
		// Returns the raw keypad bits so callers can test keys not in the table.
		return keypadState;
	}
	
	/// <summary>
	/// Index of the first zero byte, or the array length when there is none, which makes
	/// unterminated buffers read whole.
	/// </summary>
	public int m_strlen(sbyte[] a)
	{
		int i;
		for (i = 0; i < a.Length; i++)
		{
			if (a[i] == 0)
			{
				return i;
			}
		}
		return i;
	}
	
	/// <summary>
	/// Deterministic pseudo-random value in 0..n-1 driven only by RND_count and RND_type. n must be
	/// positive, because C# % by zero throws.
	/// </summary>
	public int RND_get(int n)
	{
		// The count starts at 0 as a field, so the first call takes this branch and mixes n into
		// RND_type. Trace with type 0 and n 8: type becomes 8, count 1, result 1561650082 % 8 = 2,
		// and count becomes 9.
		if (this.RND_count < 1 || this.RND_count > 2047)
		{
			this.RND_count %= 2047;
			this.RND_type += n;
		}
		if (this.RND_type < 0 || this.RND_type > 65535)
		{
			this.RND_type %= 65535;
		}
		this.RND_count++;
		int result = (1561650090 - this.RND_type) / this.RND_count % n;
		this.RND_count += n;
		return result;
	}
	
	/// <summary>
	/// Uses plain negation, so int.MinValue comes back unchanged (negative) under unchecked
	/// arithmetic.
	/// </summary>
	public int abs(int n)
	{
		int result;
		if (n > 0)
		{
			result = n;
		}
		else
		{
			result = -n;
		}
		return result;
	}
	
	/// <summary>
	/// Counts decimal digits of |n|, so 0 gives 1, 99 gives 2 and -1000 gives 4. Values of 10^11
	/// and above all report 12.
	/// </summary>
	public int getKeta(long n)
	{
		if (n < 0L)
		{
			n = -n;
		}
		int result;
		if (n < 10L)
		{
			result = 1;
		}
		else if (n < 100L)
		{
			result = 2;
		}
		else if (n < 1000L)
		{
			result = 3;
		}
		else if (n < 10000L)
		{
			result = 4;
		}
		else if (n < 100000L)
		{
			result = 5;
		}
		else if (n < 1000000L)
		{
			result = 6;
		}
		else if (n < 10000000L)
		{
			result = 7;
		}
		else if (n < 100000000L)
		{
			result = 8;
		}
		else if (n < 1000000000L)
		{
			result = 9;
		}
		else if (n < 10000000000L)
		{
			result = 10;
		}
		else if (n < 100000000000L)
		{
			result = 11;
		}
		else
		{
			result = 12;
		}
		return result;
	}
	
	/// <summary>
	/// Widening to long first lets int.MinValue negate without wrapping.
	/// </summary>
	public int getKeta(int n)
	{
		return this.getKeta((long)n);
	}
	
	public int getSign(int n)
	{
		int result;
		if (n > 0)
		{
			result = 1;
		}
		else if (n < 0)
		{
			result = -1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Counts set bits in the low 8 bits only. 0x1FF gives 8.
	/// </summary>
	public int countBitByte(int a)
	{
		int num = 0;
		if ((a & 1) == 1)
		{
			num++;
		}
		if ((a & 2) == 2)
		{
			num++;
		}
		if ((a & 4) == 4)
		{
			num++;
		}
		if ((a & 8) == 8)
		{
			num++;
		}
		if ((a & 16) == 16)
		{
			num++;
		}
		if ((a & 32) == 32)
		{
			num++;
		}
		if ((a & 64) == 64)
		{
			num++;
		}
		if ((a & 128) == 128)
		{
			num++;
		}
		return num;
	}
	
	/// <summary>
	/// Counts hex digits of |n|: 255 gives 2 and 256 gives 3. Values of 16^7 and above all report
	/// 8.
	/// </summary>
	public int getKetaHex(long n)
	{
		if (n < 0L)
		{
			n = -n;
		}
		int result;
		if (n < 16L)
		{
			result = 1;
		}
		else if (n < 256L)
		{
			result = 2;
		}
		else if (n < 4096L)
		{
			result = 3;
		}
		else if (n < 65536L)
		{
			result = 4;
		}
		else if (n < 1048576L)
		{
			result = 5;
		}
		else if (n < 16777216L)
		{
			result = 6;
		}
		else if (n < 268435456L)
		{
			result = 7;
		}
		else
		{
			result = 8;
		}
		return result;
	}
	
	/// <summary>
	/// 2^n by repeated doubling. n ≤ 0 gives 1, 31 wraps to int.MinValue and 32 or more gives 0.
	/// </summary>
	public int pow_2(int n)
	{
		int num = 1;
		while (--n >= 0)
		{
			num *= 2;
		}
		return num;
	}
	
	/// <summary>
	/// Integer approximation of 256·2^(n/8). The whole-octave part comes from pow_2, and each
	/// fraction below approximates 2^(k/8) (for example 239/169 ≈ 1.4142). For n=12: 512·239/169 =
	/// 724, against an exact 724.08. A negative n has a negative remainder and falls to the default
	/// case: -3 gives 256.
	/// </summary>
	public int pow_2_8(int n)
	{
		int num2 = this.pow_2(n / 8) * 256;
		int result;
		switch (n % 8)
		{
		case 1:
			result = num2 * 253 / 232;
			break;
		case 2:
			result = num2 * 44 / 37;
			break;
		case 3:
			result = num2 * 83 / 64;
			break;
		case 4:
			result = num2 * 239 / 169;
			break;
		case 5:
			result = num2 * 128 / 83;
			break;
		case 6:
			result = num2 * 37 / 22;
			break;
		case 7:
			result = num2 * 255 / 139;
			break;
		default:
			result = num2;
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Halves the exponent into pow_2_8 and multiplies by about 2^(1/16) when n is odd, giving
	/// about 256·2^(n/16). For n=3: 279·1.0443 = 291, against an exact 291.5.
	/// </summary>
	public int pow_2_16(int n)
	{
		float num = 1f;
		if ((n & 1) != 0)
		{
			num = 1.0442737f;
		}
		return (int)((double)((float)this.pow_2_8(n / 2)) * (double)num);
	}
	
	/// <summary>
	/// Bit ib sits in byte ib/8, least significant bit first: ib=10 is mask 4 in byte 1. The bit is
	/// cleared and then mask·d is ORed in, so d must be 0 or 1 or neighbouring bits get set.
	/// </summary>
	public void setABit(sbyte[] asb, int ib, int d)
	{
		int num = ib / 8;
		int num2 = 1 << ib % 8;
		asb[num] &= (sbyte)(255 - num2);
		asb[num] |= (sbyte)(num2 * d);
	}
	
	/// <summary>
	/// Copies up to len bytes of s into a starting at a[off] and pads with 0 once s runs out, so a
	/// short string ends up zero-terminated. The loop also stops when i reaches a.Length.
	/// </summary>
	public void setSByteA(sbyte[] a, int off, int len, J_String s)
	{
		sbyte[] bytes = s.getBytes();
		int i = 0;
		while (i < a.Length && len > 0)
		{
			if (i < bytes.Length)
			{
				a[i + off] = bytes[i];
			}
			else
			{
				a[i + off] = 0;
			}
			i++;
			len--;
		}
	}
	
	/// <summary>
	/// 65535 as len means "until the array ends".
	/// </summary>
	public void setSByteA(sbyte[] a, J_String s)
	{
		this.setSByteA(a, 0, 65535, s);
	}
	
	/// <summary>
	/// Expands n packed bytes starting at asb[i] into n·8 entries of 0 or 1, least significant bit
	/// first. putPointDia uses it to turn 18 bytes into 144 per-slot flags.
	/// </summary>
	public sbyte[] toASBFromABit(sbyte[] asb, int i, int n)
	{
		sbyte[] array = new sbyte[n * 8];
		for (int j = 0; j < n; j++)
		{
			this.toASBFromBit(array, j * 8, asb[j + i]);
		}
		return array;
	}
	
	public void toASBFromBit(sbyte[] asb, int i, int bt)
	{
		for (int j = 0; j < 8; j++)
		{
			asb[i + j] = (sbyte)this.toBitFromByte(bt, j);
		}
	}
	
	/// <summary>
	/// Returns bit i of bt as 0 or 1. A sign-extended sbyte still yields 1 for bit 7, because the
	/// mask and the quotient share the sign bits.
	/// </summary>
	public int toBitFromByte(int bt, int i)
	{
		int num = 1 << i;
		return (bt & num) / num;
	}
	
	/// <summary>
	/// Builds a J_String from the bytes up to the first zero.
	/// </summary>
	public J_String toString(sbyte[] a)
	{
		return new J_String(a, 0, this.m_strlen(a));
	}
	
	/// <summary>
	/// Shared drawing helper. Every setColor and fill in this file goes through it, so the colour
	/// set here applies to the next primitive drawn.
	/// </summary>
	public readonly TUGrph m_tug = new TUGrph();
	
	/// <summary>
	/// Allocates the fixed-size save arrays and empties every static store. The stores are static,
	/// so constructing another canvas wipes the tables a running one uses. The grid arrays stay
	/// empty until setMapSize.
	/// </summary>
	public MainCanvas()
	{
		TUWnd2.init();
		this.m_sba = new sbyte[18];
		this.m_swa = new short[6];
		this.m_sdwa = new int[18];
		this.m_la = new long[13];
		Station.resize(0);
		StBuild.resize(0);
		FoBuild.resize(0);
		Form.resize(0);
		Train_rs.resize(0);
		Train.resize(0);
		Antenna.resize(0);
		Rail.resize(0);
		Building.resize(0);
		Heisoku.resize(0);
		Signal.resize(0);
		Road.resize(0);
		Bunki.init(256);
		Block.init(0);
		this.BuyTrainClr = new int[47];
		this.LoginID = new sbyte[15];
		this.LoginPass = new sbyte[15];
		this.Plugin = new sbyte[6];
		this.m_sbaMapTyp = new sbyte[0];
		this.m_sdwaMapIdx = new int[0];
		this.m_sbaSelectRegion = new sbyte[0];
		Train.m_max = 50;
		Station.m_max = 50;
	}
	
	/// <summary>
	/// Passes the zero-terminated login bytes and the native strings to TUFile.getPostHed, which
	/// fills the ref string a.
	/// </summary>
	public unsafe void getPostHed(ref J_String a, sbyte* apl, sbyte* cmd, J_String prm)
	{
		TUFile.getPostHed(ref a, this.toString(this.LoginID), this.toString(this.LoginPass), new J_String(apl), new J_String(cmd), prm);
	}
	
	/// <summary>
	/// m_swa[0] is the map height in rows and m_swa[1] the width. The three grids are reallocated
	/// row-major (index y·width + x), so old contents are lost and block data is re-sized to Sub's
	/// block counts.
	/// </summary>
	public void setMapSize(int y, int x)
	{
		this.m_swa[0] = (short)y;
		this.m_swa[1] = (short)x;
		Sub.init(this.m_swa[0], this.m_swa[1]);
		Block.init_ns(Sub.m_iBY * Sub.m_iBX);
		this.m_sbaMapTyp = new sbyte[this.m_swa[0] * this.m_swa[1]];
		this.m_sdwaMapIdx = new int[this.m_swa[0] * this.m_swa[1]];
		this.m_sbaSelectRegion = new sbyte[this.m_swa[0] * this.m_swa[1]];
	}
	
	/// <summary>
	/// Reserves a Bunki slot before anything else, so a full table (-1) changes nothing. With s ==
	/// 0 the reserved index is returned unused. Otherwise the rails and Heisoku data at the point
	/// are split and Bunki.add returns the junction index.
	/// </summary>
	public int addPoint(int z, int y, int x, int d, int s)
	{
		int num = Bunki.addIndex();
		int result;
		if (num == -1)
		{
			result = -1;
		}
		else if (s == 0)
		{
			result = num;
		}
		else
		{
			Rail.division(z, y, x);
			Heisoku.division(z, y, x);
			result = Bunki.add(z, y, x, d);
		}
		return result;
	}
	
	/// <summary>
	/// Consumes ms of simulated time in event-bounded chunks from advanceTrain_nextCount, then
	/// applies per-train logic to each moving train. It returns the ms actually consumed, and
	/// nextFrame treats a short return as a reason to stop its loop.
	/// </summary>
	public int advanceTrain(int ms)
	{
		int num2 = 0;
		while (num2 < ms)
		{
			// After the first chunk, if 500 ms of wall time have passed since the last refresh,
			// stops early and asks for a repaint so a long catch-up step does not freeze the
			// display.
			if (num2 > 0 && Module1.timeGetTime() - this.m_dwLastRefresh >= 500u)
			{
				this.m_bRepaint = 1;
				break;
			}
			int[] array = this.advanceTrain_nextCount(ms - num2);
			num2 += array[0];
			for (int i = 0; i < Train.size(); i++)
			{
				// Only placed, non-waiting (m_SP ≥ 0) trains that are not on the way and still
				// have distance, speed or a pending search (m_NF < 0) are handled.
				if (Train.isArrange(i) != 0 && Train.m_SP[i] >= 0 && Train.isOnTheWay(i) == 0 && (Train.m_NP[i] > 0L || Train.m_SP[i] != 0 || Train.m_NF[i] < 0))
				{
					// m_NF == -2 marks a train pulling out of a platform. When that remaining
					// length is used up it starts searching for the next platform.
					if (Train.m_NF[i] == -2 && Train.m_NP[i] <= 0L)
					{
						Train.m_NF[i] = -1;
						Train.searchForm(i);
					}
					else
					{
						int num3 = Train.m_NF[i];
						if (num3 >= 0 && Train.m_NP[i] <= 0L)
						{
							// Reached platform num3. The timetable entry for the current 10-minute
							// slot decides whether the train stops.
							int diaTime = this.getDiaTime();
							int num4 = Form.getDD(num3, diaTime);
							// Entry 4, or a platform shorter than the train, means pass through:
							// search on without arriving.
							if (num4 == 4 || FoBuild.getFormTotalLength(num3) < Train.length_cm(i))
							{
								Train.searchForm(i);
								if (i == this.m_iTrainIdx)
								{
									this.m_bPutTrainStC = 0;
								}
							}
							else
							{
								Train.arrive(i, this.getDiaRecordTime(), num3);
								this.trainGetOff(i, Form.m_st[num3]);
								// A low three-bit value of 1, or a stop-type platform, turns the
								// train round.
								if ((num4 & 7) == 1 || Rail.isStopForm(num3) != 0)
								{
									Train.reverse(i, 0);
								}
								// A negative m_SP is a countdown in ms that advanceTrain_nextCount
								// counts up to 0, when the train departs. Entry 2 waits 30 s and
								// entry 3 waits 300 s.
								if (num4 == 2)
								{
									Train.m_SP[i] = -30000;
								}
								else if (num4 == 3)
								{
									Train.m_SP[i] = -300000;
								}
								else
								{
									// Otherwise scans forward for the first slot whose entry is 2
									// or more. diaTime ends one past that slot and keeps counting
									// past 143, so a slot after midnight yields a longer wait
									// instead of a wrapped one.
									do
									{
										num4 = Form.getDD(num3, diaTime % 144);
										diaTime++;
									}
									while (num4 < 2);
									if (num4 == 4)
									{
										diaTime--;
									}
									// With found slot s: entry 4 (diaTime back to s) departs at
									// the start of slot s, entry 2 at s+1 minus 570 s (30 s into
									// slot s), and entry 3 at s+1 minus 300 s (mid-slot). The
									// clamp then enforces a wait of at least 30 s.
									Train.m_SP[i] = (int)(this.m_la[0] % 86400000L - diaTime * 1000 * 60 * 10);
									if (num4 == 2)
									{
										Train.m_SP[i] += 570000;
									}
									if (num4 == 3)
									{
										Train.m_SP[i] += 300000;
									}
									if (Train.m_SP[i] > -30000)
									{
										Train.m_SP[i] = -30000;
									}
								}
							}
						}
						else
						{
							// End of the current rail. XOR with 16384 switches between the two
							// direction indices of the same rail, as putMap does for signals. No
							// first connection reverses the train, a single connection is
							// followed, and at a junction Bunki.isStraight for the current slot
							// picks the branch.
							int num6 = Train.getRI(i, 0) ^ 16384;
							int connect = Rail.getConnect(num6, 0);
							int connect2 = Rail.getConnect(num6, 1);
							if (connect < 0)
							{
								Train.reverse(i, 1);
							}
							else if (connect2 < 0)
							{
								this.moveRail(i, connect);
							}
							else if (Bunki.isStraight(Rail.getEndZYX(num6), this.getDiaTime()) != 0)
							{
								this.moveRail(i, connect);
							}
							else
							{
								this.moveRail(i, connect2);
							}
						}
					}
				}
			}
		}
		// Requests a repaint at most every 16 ms of wall time.
		if (Module1.timeGetTime() - this.m_dwLastRefresh >= 16u)
		{
			this.m_bRepaint = 1;
		}
		// m_la[2] accumulates running cost in units of 1/300000 of a fund unit. Whole units are
		// charged and the remainder is kept: 750000 charges 2 and leaves 150000.
		int num7 = (int)(this.m_la[2] / 300000L);
		this.addFund(-(long)num7);
		this.m_la[8] += num7;
		this.m_la[2] %= 300000L;
		return num2;
	}
	
	/// <summary>
	/// Moves the train onto the given connection, flipping it back with XOR 16384. For the followed
	/// train, except while it pulls out (-2), the station caption is shown only while its head cell
	/// is an indexed platform cell.
	/// </summary>
	public void moveRail(int ti, int rb)
	{
		Train.moveRail(ti, rb ^ 16384);
		if (ti == this.m_iTrainIdx && Train.m_NF[ti] != -2)
		{
			int num = Train.getRY(ti, 0) / 100;
			int num2 = Train.getRX(ti, 0) / 100;
			int mapIdx = this.getMapIdx(num, num2);
			if (mapIdx < 0 || this.getMapTyp(num, num2) != 4)
			{
				this.m_bPutTrainStC = 0;
			}
			else
			{
				this.setTrainStateC(ti, mapIdx);
			}
		}
	}
	
	/// <summary>
	/// Each train has 16 passenger slots at n·16+i, holding the origin station (m_aSS), the H and O
	/// counts and the boarding time (m_aMS). Slots are kept packed, so the first empty one ends the
	/// scan.
	/// </summary>
	public void trainGetOff(int n, int st)
	{
		for (int i = 0; i < 16; i++)
		{
			int num = n * 16 + i;
			int num2 = Train.m_aPaH[num];
			int num3 = Train.m_aPaO[num];
			if (num2 + num3 == 0)
			{
				return;
			}
			int num4 = Train.m_aSS[num];
			float num5 = this.distance(num4, st);
			// Passengers back at their origin are removed from the origin's counters, clamped at
			// 0, and the slot is freed.
			if (st == num4)
			{
				Station.m_PDH[num4] -= num2;
				if (Station.m_PDH[num4] < 0)
				{
					Station.m_PDH[num4] = 0;
				}
				Station.m_PDO[num4] -= num3;
				if (Station.m_PDO[num4] < 0)
				{
					Station.m_PDO[num4] = 0;
				}
			}
			else
			{
				// Trips shorter than 6 map units keep everyone aboard.
				if ((double)num5 < 6.0)
				{
					continue;
				}
				// Spreads passengers into blocks around the arrival station. Only those the blocks
				// can absorb get off, and the rest stay in the slot.
				int num6 = this.trainGetOff_main(st, 0, num2);
				int num7 = this.trainGetOff_main(st, 1, num3);
				Train.m_aPaH[num] = (short)(Train.m_aPaH[num] - num6);
				Train.m_aPaO[num] = (short)(Train.m_aPaO[num] - num7);
				Station.m_PTM[num4] += num6 + num7;
				Station.m_PTM[st] += num6 + num7;
				Station.m_PDH[num4] += num6;
				Station.m_PDH[st] += num7;
				Station.m_PDO[num4] += num7;
				Station.m_PDO[st] += num6;
				// Fare = distance × passengers × (scheduled speed + 1000) / 100000. For distance
				// 10, 20 passengers and speed 500: 200·1500/100000 = 3. Per-train income is kept
				// ×300000, on the same scale as running cost.
				int num8 = (int)((double)num5 * (double)((float)(num6 + num7)));
				num8 *= this.getScheduledSpeed(num5, this.m_la[0] - Train.m_aMS[num]) + 1000;
				num8 /= 100000;
				this.addFund(num8);
				this.m_la[7] += num8;
				Train.m_IncomeD[n] += num8 * 300000;
				Train.m_IncomeM[n] += num8 * 300000;
				Train.m_IncomeY[n] += num8 * 300000;
				if (Train.m_aPaH[num] + Train.m_aPaO[num] > 0)
				{
					continue;
				}
			}
			// Shifts the later slots down one, clears the last, and revisits index i so the moved
			// slot is processed too.
			for (int l = i; l < 15; l++)
			{
				int k = n * 16 + l;
				Train.m_aSS[k] = Train.m_aSS[k + 1];
				Train.m_aPaO[k] = Train.m_aPaO[k + 1];
				Train.m_aPaH[k] = Train.m_aPaH[k + 1];
				Train.m_aMS[k] = Train.m_aMS[k + 1];
			}
			Train.m_aPaO[n * 16 + 15] = 0;
			Train.m_aPaH[n * 16 + 15] = 0;
			i--;
		}
	}
	
	/// <summary>
	/// Places up to p passengers of type t in blocks on rings of growing Manhattan radius around
	/// the station's block. Ring i covers the cells with |dy| + |dx| = i, and at most 9 - m_sba[16]
	/// rings are tried. Returns how many were placed, stopping as soon as none are left.
	/// </summary>
	public int trainGetOff_main(int s, int t, int p)
	{
		int num = p;
		int num2 = Station.m_y[s] / 5;
		int num3 = Station.m_x[s] / 5;
		for (int i = 0; i < 9 - this.m_sba[16]; i++)
		{
			for (int j = -i; j <= i; j++)
			{
				if (num == 0)
				{
					return p - num;
				}
				// For ring 1: j=-1 and j=1 give dx 0, and j=0 gives dx -1 and then the mirrored
				// +1, for four cells.
				int num5 = this.abs(j) - i;
				num -= this.trainGetOff_main_main(num2 + j, num3 + num5, i, t, num);
				if (num5 != 0 && num > 0)
				{
					num -= this.trainGetOff_main_main(num2 + j, num3 - num5, i, t, num);
				}
			}
		}
		return p - num;
	}
	
	/// <summary>
	/// Types 5, 6 and 7 are road cells: extendRoad writes 5 or 6 by direction and 7 where they
	/// meet.
	/// </summary>
	public byte isMapRoad(int t)
	{
		byte result;
		if (t == 5)
		{
			result = 1;
		}
		else if (t == 6)
		{
			result = 1;
		}
		else if (t == 7)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Takes room from a block: the remaining H and O capacities, with the capacity of the type
	/// being placed divided by 16. If more than pe fit, both are scaled down proportionally.
	/// Example: rests 160 and 40 with pt 0 give 10 and 40 (sum 50), and with pe 25 they become 5
	/// and 20.
	/// </summary>
	public int trainGetOff_main_main(int by, int bx, int l, int pt, int pe)
	{
		int num = Block.resHInRest(by, bx);
		int num2 = Block.resOInRest(by, bx);
		if (pt == 0)
		{
			num /= 16;
		}
		else
		{
			num2 /= 16;
		}
		int num3 = num + num2;
		if (pe < num3)
		{
			num = num * pe / num3;
			num2 = num2 * pe / num3;
		}
		Block.addHIn(by, bx, num);
		Block.addOIn(by, bx, num2);
		return num + num2;
	}
	
	/// <summary>
	/// Advances the clock m_la[0] in steps that never cross a 10-second boundary and are further
	/// limited by Train.researchNextCount. The result holds the ms advanced in [0] and the trains
	/// that hit an event in [1..]. The loop stops after any event or on a 10 s boundary, and the
	/// array is trimmed to the used length.
	/// </summary>
	public int[] advanceTrain_nextCount(int ms)
	{
		int num = 0;
		int[] array = new int[Train.size() + 1];
		while (ms > 0)
		{
			int num3;
			// With m_la[0] at 123456, the step is capped at 10000 - 3456 = 6544 ms.
			int num2 = 10000 - (int)(this.m_la[0] % 10000L);
			if (num2 < ms)
			{
				num3 = num2;
			}
			else
			{
				num3 = ms;
			}
			num2 = Train.researchNextCount(num3);
			ms -= num2;
			this.m_la[0] += num2;
			array[0] += num2;
			for (int i = 0; i < Train.size(); i++)
			{
				if (Train.isArrange(i) != 0)
				{
					int num5 = Train.m_SP[i];
					// Waiting train: the countdown rises toward 0. At 0, a train with a target
					// platform records its departure, boards passengers, takes the platform length
					// as the distance left to clear, and is marked -2.
					if (num5 < 0)
					{
						Train.m_SP[i] += num2;
						if (Train.m_SP[i] == 0)
						{
							if (Train.m_NF[i] >= 0)
							{
								Train.leave(i, this.getDiaRecordTime());
								this.takeTrain(i);
								Train.m_NP[i] = FoBuild.getFormTotalLength_um(Train.m_NF[i]);
								Train.m_NF[i] = -2;
								if (i == this.m_iTrainIdx)
								{
									this.m_bPutTrainStC = 0;
								}
							}
							num++;
							array[num] = i;
						}
					}
					else
					{
						int num7 = 0;
						int val = Train.getMaxSP_um(i) - num5;
						// Running cost per ms grows with the top speed and m_rc, and is quadrupled
						// while accelerating.
						int num8 = Train.getMaxSP_km(i) * (Train.m_rc[i] + 2) / 512;
						if (val > 0)
						{
							num7 = Train.getAcceleration(i);
							num8 *= 4;
							int num10;
							// Speeds up by acceleration × step but never past the maximum.
							if (Train.getMaxSP_um(i) >= num5 + num7 * num2)
							{
								num10 = num5 + num7 * num2;
							}
							else
							{
								num10 = Train.getMaxSP_um(i);
							}
							Train.m_SP[i] = num10;
						}
						// Distance uses v·t + a·t²/2 in long arithmetic, so large steps do not
						// overflow int.
						if (Train.advance(i, num5 * (long)num2 + num7 * (long)num2 * num2 / 2L) != 0)
						{
							num++;
							array[num] = i;
						}
						this.m_la[2] += num8 * num2;
						Train.m_IncomeD[i] -= num8 * num2;
						Train.m_IncomeM[i] -= num8 * num2;
						Train.m_IncomeY[i] -= num8 * num2;
					}
				}
			}
			if (num > 0 || this.m_la[0] % 10000L == 0L)
			{
				break;
			}
		}
		return TUJLib.arrayresize(array, num + 1);
	}
	
	/// <summary>
	/// Odd v divides 814587 and even v divides 576000, so an odd v takes about 1.414 times as long
	/// for the same s.
	/// </summary>
	public int advanceTrain_timeRequired(int v, int s)
	{
		int result;
		if ((v & 1) == 1)
		{
			result = 814587 / s;
		}
		else
		{
			result = 576000 / s;
		}
		return result;
	}
	
	/// <summary>
	/// am holds (y, x) pairs. The price is read before the cell becomes type 4, because getPrice
	/// returns 0 for type 4. The land-value part becomes an asset in m_la[5] and the rest (any
	/// building premium) goes to m_la[8]. Cells priced 0 are still converted but not charged.
	/// </summary>
	public void buyTochi(int[] am)
	{
		for (int i = 0; i < am.Length; i += 2)
		{
			int my = am[i];
			int mx = am[i + 1];
			int price = this.getPrice(my, mx);
			this.setMapTyp(my, mx, 4, -1);
			if (price != 0)
			{
				int landValue_myx = this.getLandValue_myx(my, mx);
				this.m_la[5] += landValue_myx;
				this.m_la[8] += price - landValue_myx;
				this.addFund(-(long)price);
			}
		}
	}
	
	/// <summary>
	/// Buys the rectangle from the start cell to the cursor cell: selectRegion with s 0 turns
	/// buyable cells into type 0, returns their land value and leaves the total price in m_sqwCost.
	/// </summary>
	public void buyTochi()
	{
		int num = this.selectRegion(this.m_iFY, this.m_iFX, this.m_swa[4], this.m_swa[5], 0);
		this.m_la[5] += num;
		this.m_la[8] += this.m_sqwCost - num;
		this.addFund(-this.m_sqwCost);
	}
	
	/// <summary>
	/// Sells the owned (type 0) cells in the rectangle back to type 1. m_sqwCost holds their land
	/// value. 95% is refunded and 5% goes to m_la[8]: 1000 gives 950 back and 50 lost.
	/// </summary>
	public void sellTochi()
	{
		this.selectRegion(this.m_iFY, this.m_iFX, this.m_swa[4], this.m_swa[5], -3);
		this.m_la[5] -= this.m_sqwCost;
		int num = (int)(this.m_sqwCost * 95L / 100L);
		this.m_la[8] += this.m_sqwCost - num;
		this.addFund(num);
	}
	
	/// <summary>
	/// Refused when fund plus assets is negative. The new train goes in at list position m_iTrainC
	/// + m_iTrainS, and cost is charged only when Train.add succeeds.
	/// </summary>
	public byte buyTrain()
	{
		byte result;
		if (this.m_la[1] + this.getAssets() < 0L)
		{
			result = 0;
		}
		else
		{
			int num = this.getCostTrain(this.m_iBuyTrain, this.m_iBuyTrainCom + 1);
			int num2 = this.m_iTrainC + this.m_iTrainS;
			if (Train.add(num2, this.m_iBuyTrain, this.BuyTrainClr[this.m_iBuyTrain], this.m_iBuyTrainCom + 1, this.getYM()) >= 0)
			{
				this.m_la[3] += num;
				this.addFund(-(long)num);
				result = 1;
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Price doubles every 8 steps of n: n=0 with one car gives 256·20000/256000·2500 = 50000, and
	/// n=8 gives 100000. The sum is done in long and then cast to int.
	/// </summary>
	public int getCostTrain(int n, int c)
	{
		return (int)(this.pow_2_16(n * 2) * 20000L / 256000L * 2500L * c);
	}
	
	public void buyAssetsL(int l)
	{
		this.m_la[5] += l;
		this.addFund(-(long)l);
	}
	
	/// <summary>
	/// Months counted as year·12 + month - 1, so January gives year·12.
	/// </summary>
	public int getYM()
	{
		return this.m_iBeforeYear * 12 + this.m_iBeforeMonth - 1;
	}
	
	/// <summary>
	/// Sale refunds 80% of the current value and books the other 20% in m_la[8]: 1000 gives 800 and
	/// 200.
	/// </summary>
	public void sellTrain(int n)
	{
		int value = Train.getValue(n, this.getYM());
		this.m_la[3] -= value;
		this.addFund(value * 8 / 10);
		this.m_la[8] += value - value * 8 / 10;
		Train.sell(n);
	}
	
	/// <summary>
	/// Books v in the three expense counters that addFund also uses for spending, without touching
	/// the fund.
	/// </summary>
	public void appropriateExpense(int v)
	{
		this.m_sdwa[6] += v;
		this.m_sdwa[7] += v;
		this.m_sdwa[8] += v;
	}
	
	/// <summary>
	/// On the first press of any cursor key, steps the arrow to the next (y, x) direction from the
	/// selected rail, or from the point under the cursor when no rail is selected, wrapping to the
	/// first pair at the end. Returns 1 for confirm, -1 for cancel and 0 otherwise.
	/// </summary>
	public int checkArrowKey()
	{
		int[] array = null;
		if (MainCanvas.m_sbaKey[0] == 1 || MainCanvas.m_sbaKey[1] == 1 || MainCanvas.m_sbaKey[2] == 1 || MainCanvas.m_sbaKey[3] == 1)
		{
			if (this.m_iArrowR >= 0)
			{
				array = Rail.getAllDVYX(this.m_iArrowR);
			}
			else
			{
				array = Rail.getAllDVYX(this.m_sdwa[12], this.m_sdwa[13], this.m_sdwa[14]);
			}
			int num = TUJLib.searchIndex2(array, this.m_iArrowY, this.m_iArrowX) + 2;
			if (num == array.Length)
			{
				num = 0;
			}
			this.m_iArrowY = array[num];
			this.m_iArrowX = array[num + 1];
			this.repaint();
		}
		int result;
		if (MainCanvas.m_sbaKey[4] == 1)
		{
			result = 1;
		}
		else if (MainCanvas.m_sbaKey[5] == 1)
		{
			result = -1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// m_sba[5] below 2 moves the cursor by whole cells. Keys 0 and 1 change the row m_swa[4]
	/// within the map, 2 and 3 change the column m_swa[5], and the view centre (m_sdwa[15] and
	/// [16], 100 per cell) scrolls one cell when the cursor comes near an edge. Modes 2 and 3 move
	/// continuously along the camera direction instead. A left drag pans the view, and the return
	/// is 1 for confirm or click, -1 for cancel or right button, and 0 otherwise.
	/// </summary>
	public int checkCursorKeyM(int ms)
	{
		if (this.m_sba[5] < 2)
		{
			if ((MainCanvas.m_sbaKey[0] & 1) == 1)
			{
				if (this.m_swa[4] + 1 < this.m_swa[0])
				{
					this.m_swa[4] = (short)(this.m_swa[4] + 1);
					if (this.getCursorY(this.m_swa[4]) >= this.getHeight() - this.getFontSize() - this.m_iBlockSize)
					{
						this.m_sdwa[15] += 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if ((MainCanvas.m_sbaKey[1] & 1) == 1)
			{
				if (this.m_swa[4] > 0)
				{
					this.m_swa[4] = (short)(this.m_swa[4] - 1);
					int num = (this.m_sba[4] & 3) * (this.getFontSize() * 2);
					if (this.getCursorY(this.m_swa[4]) < num + this.getFontSize())
					{
						this.m_sdwa[15] -= 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if ((MainCanvas.m_sbaKey[2] & 1) == 1)
			{
				if (this.m_swa[5] > 0)
				{
					this.m_swa[5] = (short)(this.m_swa[5] - 1);
					if (this.getCursorX(this.m_swa[5]) < this.m_iBlockSize)
					{
						this.m_sdwa[16] -= 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if ((MainCanvas.m_sbaKey[3] & 1) == 1)
			{
				if (this.m_swa[5] + 1 < this.m_swa[1])
				{
					this.m_swa[5] = (short)(this.m_swa[5] + 1);
					if (this.getCursorX(this.m_swa[5]) > this.getWidth() - this.m_iBlockSize * 2)
					{
						this.m_sdwa[16] += 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (this.m_bMouseMove != 0)
			{
				this.m_bMouseMove = 0;
				// Mouse rows count from the top, so the y is flipped before converting to a map
				// cell.
				this.m_swa[4] = (short)this.getMYfromSY(this.getHeight() - this.m_iMouseY - 1);
				this.m_swa[5] = (short)this.getMXfromSX(this.m_iMouseX);
				this.repaint();
			}
			// The fine position is kept at 100000 per cell so the continuous mode can resume from
			// it.
			this.m_la[11] = this.m_swa[4] * 10L * 10000L;
			this.m_la[12] = this.m_swa[5] * 10L * 10000L;
		}
		else
		{
			if (MainCanvas.m_sbaKey[0] > 0)
			{
				// Keys 0/1 move along (get3DVY, get3DVX) and keys 2/3 along the perpendicular
				// (-VX, VY), each by zoom level × ms × 100 fine units.
				this.m_la[11] = (long)(this.m_la[11] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 100.0);
				this.m_la[12] = (long)(this.m_la[12] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 100.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (MainCanvas.m_sbaKey[1] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 100.0);
				this.m_la[12] = (long)(this.m_la[12] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 100.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (MainCanvas.m_sbaKey[2] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 100.0);
				this.m_la[12] = (long)(this.m_la[12] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 100.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (MainCanvas.m_sbaKey[3] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 100.0);
				this.m_la[12] = (long)(this.m_la[12] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 100.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			// Clamps to [0, cells·100000 - 1] so the derived cell stays inside the map.
			if (0L > this.m_la[11])
			{
				this.m_la[11] = 0L;
			}
			if (0L > this.m_la[12])
			{
				this.m_la[12] = 0L;
			}
			if (this.m_swa[0] * 10L * 10000L - 1L < this.m_la[11])
			{
				this.m_la[11] = this.m_swa[0] * 10L * 10000L - 1L;
			}
			if (this.m_swa[1] * 10L * 10000L - 1L < this.m_la[12])
			{
				this.m_la[12] = this.m_swa[1] * 10L * 10000L - 1L;
			}
			this.m_swa[4] = (short)(this.m_la[11] / 10L / 10000L);
			this.m_swa[5] = (short)(this.m_la[12] / 10L / 10000L);
		}
		// Dragging beyond the press state sets the view centre to the centre saved at press time
		// plus the mouse delta in cell hundredths. With block size 20, a 40-pixel drag moves it
		// 200 units, two cells.
		if (this.m_iMouseL > 1 && this.m_bCursorMap != 0)
		{
			int num2 = this.m_iMouseLRCY + (this.m_iMouseY - this.m_iMouseLY) * 100 / this.m_iBlockSize;
			int num3 = this.m_iMouseLRCX + (this.m_iMouseLX - this.m_iMouseX) * 100 / this.m_iBlockSize;
			if (this.m_sdwa[15] != num2 || this.m_sdwa[16] != num3)
			{
				this.m_sdwa[15] = num2;
				this.m_sdwa[16] = num3;
				this.repaint();
			}
		}
		int result;
		if (MainCanvas.m_sbaKey[4] == 1 || this.isMouseClickL() != 0)
		{
			this.m_iMsgWait = 0;
			result = 1;
		}
		else if (MainCanvas.m_sbaKey[5] == 1 || this.m_iMouseR == 1)
		{
			this.m_iMsgWait = 0;
			result = -1;
		}
		else
		{
			// Lets function keys act only when no confirm or cancel was taken this scan.
			this.checkFunctionKey();
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Same as checkCursorKeyM, but the cursor moves on rail points m_sdwa[13] and [14] in steps of
	/// 100 and may reach size·100 at the far edge. The top margin is 13/12 of the rows above, and
	/// the 3D modes move twice as fast.
	/// </summary>
	public int checkCursorKeyR(int ms)
	{
		if (this.m_sba[5] < 2)
		{
			if ((MainCanvas.m_sbaKey[0] & 1) == 1)
			{
				if (this.m_sdwa[13] + 100 <= this.m_swa[0] * 100)
				{
					this.m_sdwa[13] += 100;
					if (this.getSYfromRY(this.m_sdwa[13]) >= this.getHeight() - this.getFontSize() - this.m_iBlockSize)
					{
						this.m_sdwa[15] += 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if ((MainCanvas.m_sbaKey[1] & 1) == 1)
			{
				if (this.m_sdwa[13] > 0)
				{
					this.m_sdwa[13] -= 100;
					int num = (this.m_sba[4] & 3) * (this.getFontSize() * 2 * 13);
					num /= 12;
					if (this.getSYfromRY(this.m_sdwa[13]) < num + this.getFontSize())
					{
						this.m_sdwa[15] -= 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if ((MainCanvas.m_sbaKey[2] & 1) == 1)
			{
				if (this.m_sdwa[14] > 0)
				{
					this.m_sdwa[14] -= 100;
					if (this.getSXfromRX(this.m_sdwa[14]) < this.m_iBlockSize)
					{
						this.m_sdwa[16] -= 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if ((MainCanvas.m_sbaKey[3] & 1) == 1)
			{
				if (this.m_sdwa[14] + 50 < this.m_swa[1] * 100)
				{
					this.m_sdwa[14] += 100;
					if (this.getSXfromRX(this.m_sdwa[14]) > this.getWidth() - this.m_iBlockSize * 2)
					{
						this.m_sdwa[16] += 100;
					}
				}
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (this.m_bMouseMove != 0)
			{
				this.m_bMouseMove = 0;
				int my = this.getRYfromSY(this.getHeight() - this.m_iMouseY - 1);
				int mx = this.getRXfromSX(this.m_iMouseX);
				// Snaps the mouse point to the nearest multiple of 100: 1249 becomes 1200 and 1250
				// becomes 1300.
				this.m_sdwa[13] = (my + 50) / 100 * 100;
				this.m_sdwa[14] = (mx + 50) / 100 * 100;
				this.repaint();
			}
			this.m_swa[4] = (short)(this.m_sdwa[13] / 100);
			this.m_swa[5] = (short)(this.m_sdwa[14] / 100);
			this.m_la[11] = this.m_swa[4] * 10L * 10000L;
			this.m_la[12] = this.m_swa[5] * 10L * 10000L;
		}
		else
		{
			if (MainCanvas.m_sbaKey[0] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 200.0);
				this.m_la[12] = (long)(this.m_la[12] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 200.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (MainCanvas.m_sbaKey[1] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 200.0);
				this.m_la[12] = (long)(this.m_la[12] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 200.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (MainCanvas.m_sbaKey[2] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 200.0);
				this.m_la[12] = (long)(this.m_la[12] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 200.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (MainCanvas.m_sbaKey[3] > 0)
			{
				this.m_la[11] = (long)(this.m_la[11] + (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVX() * 200.0);
				this.m_la[12] = (long)(this.m_la[12] - (double)((float)(this.m_swa[2] * ms)) * (double)this.get3DVY() * 200.0);
				this.m_iMsgWait = 0;
				this.repaint();
			}
			if (0L > this.m_la[11])
			{
				this.m_la[11] = 0L;
			}
			if (0L > this.m_la[12])
			{
				this.m_la[12] = 0L;
			}
			if (this.m_swa[0] * 10L * 10000L - 1L < this.m_la[11])
			{
				this.m_la[11] = this.m_swa[0] * 10L * 10000L - 1L;
			}
			if (this.m_swa[1] * 10L * 10000L - 1L < this.m_la[12])
			{
				this.m_la[12] = this.m_swa[1] * 10L * 10000L - 1L;
			}
			this.m_swa[4] = (short)(this.m_la[11] / 10L / 10000L);
			this.m_swa[5] = (short)(this.m_la[12] / 10L / 10000L);
			// Fine units divided by 1000 give rail units, which are rounded to the nearest 100.
			this.m_sdwa[13] = (int)((this.m_la[11] / 100L / 10L + 50L) / 100L * 100L);
			this.m_sdwa[14] = (int)((this.m_la[12] / 100L / 10L + 50L) / 100L * 100L);
		}
		if (this.m_iMouseL > 1 && this.m_bCursorMap != 0)
		{
			int num2 = this.m_iMouseLRCY + (this.m_iMouseY - this.m_iMouseLY) * 100 / this.m_iBlockSize;
			int num3 = this.m_iMouseLRCX + (this.m_iMouseLX - this.m_iMouseX) * 100 / this.m_iBlockSize;
			if (this.m_sdwa[15] != num2 || this.m_sdwa[16] != num3)
			{
				this.m_sdwa[15] = num2;
				this.m_sdwa[16] = num3;
				this.repaint();
			}
		}
		int result;
		if (MainCanvas.m_sbaKey[4] == 1 || this.isMouseClickL() != 0)
		{
			this.m_iMsgWait = 0;
			result = 1;
		}
		else if (MainCanvas.m_sbaKey[5] == 1 || this.m_iMouseR == 1)
		{
			this.m_iMsgWait = 0;
			result = -1;
		}
		else
		{
			this.checkFunctionKey();
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// m_iTrainC is the highlighted row inside the visible list and m_iTrainS the scroll offset.
	/// Moving past the top or past the last drawn row scrolls instead, and the list is rebuilt by
	/// putTrainList.
	/// </summary>
	public int checkTrainListKey()
	{
		int num = Train.m_max;
		if ((MainCanvas.m_sbaKey[0] & 1) == 1)
		{
			TUW_Text.swapColor(TUWnd.getText(this.m_iWndTrainList, this.m_iTrainC));
			int iTrainC = this.m_iTrainC;
			this.m_iTrainC--;
			if (iTrainC == 0)
			{
				this.m_iTrainC = 0;
				if (this.m_iTrainS > 0)
				{
					this.m_iTrainS--;
					this.putTrainList();
				}
			}
			TUWnd.swapTextColor(this.m_iWndTrainList, this.m_iTrainC);
			this.repaint();
		}
		if ((MainCanvas.m_sbaKey[1] & 1) == 1)
		{
			TUW_Text.swapColor(TUWnd.getText(this.m_iWndTrainList, this.m_iTrainC));
			this.m_iTrainC++;
			// getText returns -1 past the last drawn row, so the cursor steps back and the list
			// scrolls while more trains can exist below Train.m_max.
			if (TUWnd.getText(this.m_iWndTrainList, this.m_iTrainC) == -1)
			{
				this.m_iTrainC--;
				if (this.m_iTrainS + this.m_iTrainC < num - 1)
				{
					this.m_iTrainS++;
					this.putTrainList();
				}
			}
			TUWnd.swapTextColor(this.m_iWndTrainList, this.m_iTrainC);
			this.repaint();
		}
		if ((MainCanvas.m_sbaKey[2] & 1) == 1)
		{
			this.repaint();
		}
		if ((MainCanvas.m_sbaKey[3] & 1) == 1)
		{
			this.repaint();
		}
		int result;
		if (MainCanvas.m_sbaKey[4] == 1)
		{
			result = 1;
		}
		else if (MainCanvas.m_sbaKey[5] == 1)
		{
			result = -1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Moves the timetable position by m_iDiaPS. A step of 1 wraps left from 0 to 143, and wraps
	/// right from 144 to 0 when m_iDiaPF is -1. Larger steps are undone when they leave the range
	/// from m_iDiaPF to m_iDiaPF + 144. Up, down and confirm then go through checkWndKey.
	/// </summary>
	public int checkDiaKey(int iWnd)
	{
		if ((MainCanvas.m_sbaKey[2] & 1) == 1)
		{
			this.m_iDiaPos -= this.m_iDiaPS;
			if (this.m_iDiaPS > 1 && this.m_iDiaPos < this.m_iDiaPF)
			{
				this.m_iDiaPos += this.m_iDiaPS;
			}
			if (this.m_iDiaPS == 1 && this.m_iDiaPos < 0)
			{
				this.m_iDiaPos = 143;
			}
			this.repaint();
		}
		if ((MainCanvas.m_sbaKey[3] & 1) == 1)
		{
			this.m_iDiaPos += this.m_iDiaPS;
			if (this.m_iDiaPF == -1 && this.m_iDiaPos == 144)
			{
				this.m_iDiaPos = 0;
			}
			if (this.m_iDiaPS > 1 && this.m_iDiaPF != -1 && this.m_iDiaPF <= this.m_iDiaPos - 144)
			{
				this.m_iDiaPos -= this.m_iDiaPS;
			}
			if (this.m_iDiaPF + 144 < this.m_iDiaPos)
			{
				this.m_iDiaPos -= this.m_iDiaPS;
			}
			this.repaint();
		}
		return this.checkWndKey(iWnd);
	}
	
	/// <summary>
	/// A click is a left button in state -1, not yet consumed (m_bMouseClick 0), released where it
	/// was pressed. Any movement between press and release makes it a drag.
	/// </summary>
	public byte isMouseClickL()
	{
		byte result;
		if (this.m_iMouseL == -1 && this.m_bMouseClick == 0 && this.m_iMouseLY == this.m_iMouseY && this.m_iMouseLX == this.m_iMouseX)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Up and down move the window selection, hovering moves it with the mouse, and each wheel
	/// notch is consumed one at a time (positive means up). The result encodes the position p as
	/// p+1 on confirm and -(p+1) on cancel, so 0 means no action even when p is 0.
	/// </summary>
	public int checkWndKey(int iWnd)
	{
		if (MainCanvas.m_sbaKey[1] == 1)
		{
			TUWnd2.cmdDown(iWnd);
			this.repaint();
		}
		if (MainCanvas.m_sbaKey[0] == 1)
		{
			TUWnd2.cmdUp(iWnd);
			this.repaint();
		}
		if (this.m_bMouseMove != 0)
		{
			this.m_bMouseMove = 0;
			if (TUWnd2.cmdSet(iWnd, this.m_iMouseY, this.m_iMouseX) != 0)
			{
				this.repaint();
			}
		}
		while (this.m_iMouseWheel > 0)
		{
			this.m_iMouseWheel -= 1;
			TUWnd2.cmdUp(iWnd);
			this.repaint();
		}
		while (this.m_iMouseWheel < 0)
		{
			this.m_iMouseWheel += 1;
			TUWnd2.cmdDown(iWnd);
			this.repaint();
		}
		int result;
		if (MainCanvas.m_sbaKey[4] == 1 || this.isMouseClickL() != 0)
		{
			// Marks the click as used so the same release is not taken again by isMouseClickL.
			this.m_bMouseClick = 1;
			result = TUWnd2.m_ia2Pos[iWnd] + 1;
		}
		else if (MainCanvas.m_sbaKey[5] == 1 || this.m_iMouseR == 1)
		{
			result = -TUWnd2.m_ia2Pos[iWnd] - 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Drives a yes/no choice under an optional list. m_iYesNoY 0 means focus is on the two options
	/// (position 0 or 1), and -1 down to -num select rows of iWnd, highlighted at index m_iYesNoY +
	/// num. num is 3, or 2 for the login window.
	/// </summary>
	public int checkYesNoKey(int iWnd, int bSub)
	{
		int num = 3;
		if (iWnd == this.m_iWndTitleLogin)
		{
			num = 2;
		}
		if ((iWnd != 0 && (MainCanvas.m_sbaKey[0] & 1) == 1) || (MainCanvas.m_sbaKey[1] & 1) == 1)
		{
			// While buying with a colour channel chosen (1–3), up/down change byte 3 - channel of
			// the packed colour, so 1 edits the byte getClrR reads. Steps of 1 << (byte·8) stay
			// within 0..255.
			if (this.m_bBuyTrain != 0 && this.m_iBuyTrainClr != 0)
			{
				int num2 = 3 - this.m_iBuyTrainClr;
				int byteFromInt = this.getByteFromInt(this.BuyTrainClr[this.m_iBuyTrain], num2);
				if ((MainCanvas.m_sbaKey[0] & 1) == 1)
				{
					if (byteFromInt < 255)
					{
						this.BuyTrainClr[this.m_iBuyTrain] += 1 << num2 * 8;
					}
				}
				else if (byteFromInt > 0)
				{
					this.BuyTrainClr[this.m_iBuyTrain] -= 1 << num2 * 8;
				}
			}
			else
			{
				// Leaving row 0 greys the option not chosen. Returning to it restores that
				// option's colour before re-highlighting.
				if (this.m_iYesNoY == 0)
				{
					TUWnd.swapTextColor(this.m_iWndYesNo, TUWnd2.m_ia2Pos[this.m_iWndYesNo]);
					TUWnd.setTextFC(this.m_iWndYesNo, 1 - TUWnd2.m_ia2Pos[this.m_iWndYesNo], 6710886);
				}
				else
				{
					TUWnd.swapTextColor(iWnd, this.m_iYesNoY + num);
				}
				if ((MainCanvas.m_sbaKey[0] & 1) == 1)
				{
					if (this.m_iYesNoY > -num)
					{
						this.m_iYesNoY--;
					}
				}
				else if (this.m_iYesNoY < 0)
				{
					this.m_iYesNoY++;
				}
				if (this.m_iYesNoY == 0)
				{
					TUWnd.setTextFC(this.m_iWndYesNo, 1 - TUWnd2.m_ia2Pos[this.m_iWndYesNo], 16777215);
					TUWnd.swapTextColor(this.m_iWndYesNo, TUWnd2.m_ia2Pos[this.m_iWndYesNo]);
				}
				else
				{
					TUWnd.swapTextColor(iWnd, this.m_iYesNoY + num);
				}
			}
			this.repaint();
		}
		// Left/right on row 0 toggles between the two options. While buying, row -1 picks the
		// colour channel (0–3), row -2 the number of cars (up to getMaxCompose), and row -3 the
		// train type (0–46, one per BuyTrainClr entry).
		if ((MainCanvas.m_sbaKey[2] & 1) == 1 || (MainCanvas.m_sbaKey[3] & 1) == 1)
		{
			if (this.m_iYesNoY == 0)
			{
				TUWnd.swapTextColor(this.m_iWndYesNo, TUWnd2.m_ia2Pos[this.m_iWndYesNo]);
				TUWnd2.m_ia2Pos[this.m_iWndYesNo] = 1 - TUWnd2.m_ia2Pos[this.m_iWndYesNo];
				TUWnd.swapTextColor(this.m_iWndYesNo, TUWnd2.m_ia2Pos[this.m_iWndYesNo]);
			}
			else if (this.m_iYesNoY == -1)
			{
				if (this.m_bBuyTrain != 0)
				{
					if ((MainCanvas.m_sbaKey[2] & 1) == 1)
					{
						if (this.m_iBuyTrainClr > 0)
						{
							this.m_iBuyTrainClr--;
						}
					}
					else if (this.m_iBuyTrainClr < 3)
					{
						this.m_iBuyTrainClr++;
					}
				}
			}
			else if (this.m_iYesNoY == -2)
			{
				if (this.m_bBuyTrain != 0)
				{
					if ((MainCanvas.m_sbaKey[2] & 1) == 1)
					{
						if (this.m_iBuyTrainCom > 0)
						{
							this.m_iBuyTrainCom--;
						}
					}
					else if (this.m_iBuyTrainCom < this.getMaxCompose() - 1)
					{
						this.m_iBuyTrainCom++;
					}
				}
			}
			else if (this.m_bBuyTrain != 0)
			{
				if ((MainCanvas.m_sbaKey[2] & 1) == 1)
				{
					if (this.m_iBuyTrain > 0)
					{
						this.m_iBuyTrain--;
					}
				}
				else if (this.m_iBuyTrain < 46)
				{
					this.m_iBuyTrain++;
				}
			}
			this.repaint();
		}
		if (this.m_bMouseMove != 0)
		{
			this.m_bMouseMove = 0;
			// Hover can move the selection in the list and in the yes/no window alike.
			if (iWnd != 0 && TUWnd2.cmdSet(iWnd, this.m_iMouseY, this.m_iMouseX) != 0)
			{
				this.repaint();
			}
			if (TUWnd2.cmdSet(this.m_iWndYesNo, this.m_iMouseY, this.m_iMouseX) != 0)
			{
				this.repaint();
			}
		}
		int result;
		if (MainCanvas.m_sbaKey[4] == 1 || this.isMouseClickL() != 0)
		{
			this.m_iBuyTrainClr = 0;
			if (this.m_iYesNoY == 0)
			{
				TUWnd.swapTextColor(this.m_iWndYesNo, TUWnd2.m_ia2Pos[this.m_iWndYesNo]);
			}
			else
			{
				// With bSub 0, a confirm on a list row returns at once and leaves the dialog open.
				// With bSub set, the second option returns 0 and stays open, while the first
				// option resets to row 0 and closes with 1.
				if (bSub == 0)
				{
					return TUWnd2.m_ia2Pos[this.m_iWndYesNo] + 1;
				}
				TUWnd.swapTextColor(iWnd, this.m_iYesNoY + num);
				if (TUWnd2.m_ia2Pos[this.m_iWndYesNo] != 0)
				{
					return 0;
				}
				TUWnd.setTextFC(this.m_iWndYesNo, 1 - TUWnd2.m_ia2Pos[this.m_iWndYesNo], 16777215);
				this.m_iYesNoY = 0;
			}
			this.m_bYesNo = 0;
			result = TUWnd2.m_ia2Pos[this.m_iWndYesNo] + 1;
		}
		else if (MainCanvas.m_sbaKey[5] == 1 || this.m_iMouseR == 1)
		{
			// Cancel always closes the dialog and ends any purchase. It returns the negated
			// position code.
			if (this.m_iYesNoY == 0)
			{
				TUWnd.swapTextColor(this.m_iWndYesNo, TUWnd2.m_ia2Pos[this.m_iWndYesNo]);
			}
			else
			{
				TUWnd.swapTextColor(iWnd, this.m_iYesNoY + num);
				TUWnd.setTextFC(this.m_iWndYesNo, 1 - TUWnd2.m_ia2Pos[this.m_iWndYesNo], 16777215);
				if (bSub != 0)
				{
					this.m_iYesNoY = 0;
				}
			}
			this.m_bBuyTrain = 0;
			this.m_bYesNo = 0;
			result = -TUWnd2.m_ia2Pos[this.m_iWndYesNo] - 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Clearing m_iFY to -1 drops the start point, so putCursorR stops previewing from it.
	/// </summary>
	public void constructRail(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		this.addRail(fz, fy, fx, tz, ty, tx);
		this.m_iFY = -1;
	}
	
	/// <summary>
	/// Commits the previewed segment. extendRail(1) builds it and leaves m_sqwCost set, which is
	/// charged as rail assets before the autosave.
	/// </summary>
	public void constructRail()
	{
		this.extendRail(1);
		this.m_la[6] += this.m_sqwCost;
		this.addFund(-this.m_sqwCost);
		this.saveAuto();
	}
	
	/// <summary>
	/// Station.addStBuild gives the new index or -1. A cell that is not already owned (type 0) is
	/// first bought at land value. The cell becomes type 8, and four road seeds in the four
	/// directions start growth for develop.
	/// </summary>
	public int constructStation(int my, int mx, int si)
	{
		int num = Station.addStBuild(my, mx, si, this.getYM());
		int result;
		if (num == -1)
		{
			result = -1;
		}
		else
		{
			if (this.getMapTyp(my, mx) != 0)
			{
				this.buyAssetsL(this.getLandValue_myx(my, mx));
			}
			this.setMapTyp(my, mx, 8, num);
			this.addFund(-StBuild.getCost());
			this.m_la[4] += StBuild.getCost();
			Road.add(num, my, mx, -1, 0);
			Road.add(num, my, mx, 0, -1);
			Road.add(num, my, mx, 1, 0);
			Road.add(num, my, mx, 0, 1);
			result = num;
		}
		return result;
	}
	
	/// <summary>
	/// Joins the station found in the cell or in one of its 8 neighbours, or passes -1 when there
	/// is none.
	/// </summary>
	public int constructStation(int my, int mx)
	{
		return this.constructStation(my, mx, this.searchStIndexNeighbor(my, mx));
	}
	
	public int constructStation()
	{
		return this.constructStation(this.m_swa[4], this.m_swa[5]);
	}
	
	/// <summary>
	/// Checks the cell itself, then the neighbours in row-major order: (-1,-1), (-1,0), (-1,1),
	/// (0,-1), (0,1), (1,-1), (1,0), (1,1). The first station found wins.
	/// </summary>
	public int searchStIndexNeighbor(int my, int mx)
	{
		int num = this.getStIndex(my, mx);
		int result;
		if (num >= 0)
		{
			result = num;
		}
		else
		{
			num = this.getStIndex(my - 1, mx - 1);
			if (num >= 0)
			{
				result = num;
			}
			else
			{
				num = this.getStIndex(my - 1, mx);
				if (num >= 0)
				{
					result = num;
				}
				else
				{
					num = this.getStIndex(my - 1, mx + 1);
					if (num >= 0)
					{
						result = num;
					}
					else
					{
						num = this.getStIndex(my, mx - 1);
						if (num >= 0)
						{
							result = num;
						}
						else
						{
							num = this.getStIndex(my, mx + 1);
							if (num >= 0)
							{
								result = num;
							}
							else
							{
								num = this.getStIndex(my + 1, mx - 1);
								if (num >= 0)
								{
									result = num;
								}
								else
								{
									num = this.getStIndex(my + 1, mx);
									if (num >= 0)
									{
										result = num;
									}
									else
									{
										num = this.getStIndex(my + 1, mx + 1);
										if (num >= 0)
										{
											result = num;
										}
										else
										{
											result = -1;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Platform cells (4) map their index through Form.m_st and station cells (8) through
	/// StBuild.m_st. Off-map cells and unindexed cells give -1.
	/// </summary>
	public int getStIndex(int my, int mx)
	{
		int result;
		int mapTyp = this.getMapTyp(my, mx);
		if (mapTyp != 4 && mapTyp != 8)
		{
			result = -1;
		}
		else if (this.getMapIdx(my, mx) < 0)
		{
			result = -1;
		}
		else
		{
			result = (mapTyp == 4 ? Form.m_st : StBuild.m_st)[this.getMapIdx(my, mx)];
		}
		return result;
	}
	
	/// <summary>
	/// Resolves the rail index from its endpoints when ri is negative. Heisoku.addFoBuild returns
	/// the new index or a negative code, which is passed back as is. Every cell the rail crosses
	/// then gets the platform's form index, and the cost is booked in m_la[4].
	/// </summary>
	public int constructFoBuild(int ri, int fz, int fy, int fx, int tz, int ty, int tx, int si)
	{
		if (ri < 0)
		{
			ri = Rail.searchIndex(fz, fy, fx, tz, ty, tx);
			if (ri < 0)
			{
				return -1;
			}
		}
		int num = Heisoku.addFoBuild(ri, fz, fy, fx, tz, ty, tx, si, this.getYM());
		int result;
		if (num < 0)
		{
			result = num;
		}
		else
		{
			this.setMapIdx(Sub.getUseMeshRail(fy, fx, ty, tx), FoBuild.m_fo[num]);
			int cost = FoBuild.getCost(num);
			this.m_la[4] += cost;
			this.addFund(-(long)cost);
			result = num;
		}
		return result;
	}
	
	public int constructFoBuild(int ri, int fz, int fy, int fx, int tz, int ty, int tx)
	{
		return this.constructFoBuild(ri, fz, fy, fx, tz, ty, tx, -1);
	}
	
	public int constructFoBuild(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		return this.constructFoBuild(-1, fz, fy, fx, tz, ty, tx);
	}
	
	public int constructFoBuild()
	{
		return this.constructFoBuild(this.m_iFZ, this.m_iFY, this.m_iFX, this.m_sdwa[12], this.m_sdwa[13], this.m_sdwa[14]);
	}
	
	/// <summary>
	/// Needs setMapSize first. Every block value is reset to 0 and every cell to type 2. The cursor
	/// starts at the map size so the first town placed moves it, and Building gets room for 96
	/// entries per 128×128 tile (88 are placed per tile).
	/// </summary>
	public void createMap()
	{
		Block.init(Sub.m_iBY * Sub.m_iBX);
		for (int i = 0; i < Sub.m_iBY; i++)
		{
			for (int j = 0; j < Sub.m_iBX; j++)
			{
				this.setMapVal_byx(i, j, 0);
			}
		}
		for (int k = 0; k < this.m_swa[0]; k++)
		{
			for (int l = 0; l < this.m_swa[1]; l++)
			{
				this.setMapTyp(k, l, 2);
			}
		}
		this.m_swa[4] = this.m_swa[0];
		this.m_swa[5] = this.m_swa[1];
		this.m_iIdx = 0;
		// Evaluated left to right: a 256×256 map gives (2·256)/128 = 4 tiles, so 384 entries.
		Building.resize(this.m_swa[0] / 128 * this.m_swa[1] / 128 * 96);
		for (int k = 0; k < this.m_swa[0]; k += 128)
		{
			for (int l = 0; l < this.m_swa[1]; l += 128)
			{
				this.createMap_main(k, l);
				this.repaint();
			}
		}
		Rail.resize(0);
	}
	
	/// <summary>
	/// Grows one 128×128 tile. A 5×5 type-3 seed spreads until at least 128 cells have turned. Then
	/// 32 scattered seeds are added and spreading continues to 1024 cells. Finally H and O
	/// buildings are placed in clusters.
	/// </summary>
	public void createMap_main(int sy, int sx)
	{
		int num = sy + this.RND_get(124);
		int num2 = sx + this.RND_get(124);
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				this.setMapTyp(num + i, num2 + j, 3);
			}
		}
		int k = 0;
		// Each pass converts a type-2 cell beside type 3 with a 1-in-8 test per neighbour. The
		// count only has to reach the target, and a pass always finishes.
		while (k < 128)
		{
			for (int l = sy; l < sy + 128; l++)
			{
				for (int m = sx; m < sx + 128; m++)
				{
					if (this.getMapTyp(l, m) == 2 && ((this.getMapTyp(l - 1, m) == 3 && this.RND_get(8) == 0) || (this.getMapTyp(l + 1, m) == 3 && this.RND_get(8) == 0) || (this.getMapTyp(l, m - 1) == 3 && this.RND_get(8) == 0) || (this.getMapTyp(l, m + 1) == 3 && this.RND_get(8) == 0)))
					{
						this.setMapTyp(l, m, 3);
						k++;
					}
				}
			}
		}
		k = 0;
		while (k < 32)
		{
			int my = sy + this.RND_get(128);
			int mx = sx + this.RND_get(128);
			if (this.getMapTyp(my, mx) == 2)
			{
				this.setMapTyp(my, mx, 3);
				k++;
			}
		}
		k = 0;
		while (k < 1024)
		{
			for (int l = sy; l < sy + 128; l++)
			{
				for (int m = sx; m < sx + 128; m++)
				{
					if (this.getMapTyp(l, m) == 2 && ((this.getMapTyp(l - 1, m) == 3 && this.RND_get(8) == 0) || (this.getMapTyp(l + 1, m) == 3 && this.RND_get(8) == 0) || (this.getMapTyp(l, m - 1) == 3 && this.RND_get(8) == 0) || (this.getMapTyp(l, m + 1) == 3 && this.RND_get(8) == 0)))
					{
						this.setMapTyp(l, m, 3);
						k++;
					}
				}
			}
		}
		int cntHome = 0;
		int cntOffice = 0;
		// Places 64 buildings of type 9 or 10 and 24 of type 21 or 22 per tile. A cluster centre
		// is redrawn until no cell above type 3 lies within 25 cells. Once all 64 of the first
		// group exist, any centre is accepted.
		while (cntHome < 64 || cntOffice < 24)
		{
			int num5 = 0;
			int num3 = 0;
			int num4 = 0;
			byte b = 1;
			while (b != 0)
			{
				num3 = sy + this.RND_get(116) + 6;
				num4 = sx + this.RND_get(116) + 6;
				if (cntHome == 64)
				{
					break;
				}
				b = 0;
				for (int l = num3 - 25; l < num3 + 25 && b == 0; l++)
				{
					for (int m = num4 - 25; m < num4 + 25; m++)
					{
						if (this.getMapTyp(l, m) > 3)
						{
							b = 1;
							break;
						}
					}
				}
			}
			for (int i = 0; i < 16 && cntHome < 64; i++)
			{
				int my = num3 + this.RND_get(9) - 4;
				int mx = num4 + this.RND_get(9) - 4;
				if (this.getMapTyp(my, mx) == 2)
				{
					int idx = this.m_iIdx++;
					// RND_get(5)/4 is 1 only for a draw of 4, so type 10 appears about one time in
					// five and type 9 otherwise.
					this.constructBuilding_main(my, mx, this.RND_get(5) / 4 + 9, idx);
					this.addMapVal_myx(my, mx, 2);
					cntHome++;
					num5++;
				}
			}
			for (int j = 0; j < 12 && cntOffice < 24; j++)
			{
				int num6 = num3 + this.RND_get(5) - 2;
				int num7 = num4 + this.RND_get(5) - 2;
				// A type 21/22 cell must touch a building (type ≥ 9) on one of its four sides.
				// RND_get(5)/3 gives 22 for draws 3 and 4.
				if (this.getMapTyp(num6, num7) == 2 && (this.getMapTyp(num6 - 1, num7) >= 9 || this.getMapTyp(num6 + 1, num7) >= 9 || this.getMapTyp(num6, num7 - 1) >= 9 || this.getMapTyp(num6, num7 + 1) >= 9))
				{
					int idx2 = this.m_iIdx++;
					this.constructBuilding_main(num6, num7, this.RND_get(5) / 3 + 21, idx2);
					this.addMapVal_myx(num6, num7, 4);
					cntOffice++;
					num5++;
				}
			}
			// The first cluster with more than 5 buildings that lies nearer the origin (smaller y
			// + x) becomes the cursor, and the rail cursor is synced to it.
			if (num5 > 5 && num3 + num4 < this.m_swa[4] + this.m_swa[5])
			{
				this.m_swa[4] = (short)num3;
				this.m_swa[5] = (short)num4;
				this.setRYXfromAYX();
			}
		}
	}
	
	/// <summary>
	/// Writes the texture coordinates in co into the four primitives' arrays. po is a face stream
	/// where 3 starts a 10-int triangle record and anything else a 13-int quad record. The sign of
	/// li for each face picks the P or N primitive. Faces must arrive in the same order as in those
	/// primitives.
	/// </summary>
	public void createModel_main(Model m, int[] po, int[] co, int[] li)
	{
		int[] texTN = null;
		int[] texTP = null;
		int[] texQN = null;
		int[] texQP = null;
		if (m.m_prTN != null)
		{
			texTN = m.m_prTN.getTextureCoordArray();
		}
		if (m.m_prTP != null)
		{
			texTP = m.m_prTP.getTextureCoordArray();
		}
		if (m.m_prQN != null)
		{
			texQN = m.m_prQN.getTextureCoordArray();
		}
		if (m.m_prQP != null)
		{
			texQP = m.m_prQP.getTextureCoordArray();
		}
		int coIdx = 0;
		int tnIdx = 0;
		int tpIdx = 0;
		int qnIdx = 0;
		int qpIdx = 0;
		int poIdx = 0;
		for (int liIdx = 0; poIdx < po.Length; liIdx++)
		{
			if (po[poIdx] == 3)
			{
				poIdx += 10;
				for (int j = 0; j < 6; j++)
				{
					if (li[liIdx] < 0)
					{
						texTP[tpIdx] = co[coIdx];
						coIdx++;
						// Every second value (the v coordinate) is flipped: with a texture height
						// of 64, a v of 10 becomes 53.
						if (j % 2 != 0)
						{
							texTP[tpIdx] = m.m_prTP.m_iTexH - texTP[tpIdx] - 1;
						}
						tpIdx++;
					}
					else
					{
						texTN[tnIdx] = co[coIdx];
						coIdx++;
						if (j % 2 != 0)
						{
							texTN[tnIdx] = m.m_prTN.m_iTexH - texTN[tnIdx] - 1;
						}
						tnIdx++;
					}
				}
			}
			else
			{
				poIdx += 13;
				for (int j = 0; j < 8; j++)
				{
					if (li[liIdx] < 0)
					{
						texQP[qpIdx] = co[coIdx];
						coIdx++;
						if (j % 2 != 0)
						{
							texQP[qpIdx] = m.m_prQP.m_iTexH - texQP[qpIdx] - 1;
						}
						qpIdx++;
					}
					else
					{
						texQN[qnIdx] = co[coIdx];
						coIdx++;
						if (j % 2 != 0)
						{
							texQN[qnIdx] = m.m_prQN.m_iTexH - texQN[qnIdx] - 1;
						}
						qnIdx++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// ia is a stream of records, each a vertex count c followed by 3c coordinates. The loop's ++
	/// plus c·3 skips one record. Faces with the count of the primitive type (3 or 4) are counted,
	/// allocated, copied in order and given normals. null means there were none.
	/// </summary>
	public Primitive createPrimitive(int[] ia, int type)
	{
		int num;
		if (type == 3)
		{
			num = 3;
		}
		else
		{
			num = 4;
		}
		int num3 = 0;
		for (int num2 = 0; num2 < ia.Length; num2++)
		{
			if (ia[num2] == num)
			{
				num3++;
			}
			num2 += ia[num2] * 3;
		}
		Primitive result;
		if (num3 == 0)
		{
			result = null;
		}
		else
		{
			Primitive primitive = new Primitive(type, 2560, num3);
			int[] vertexArray = primitive.getVertexArray();
			int num5 = 0;
			for (int num4 = 0; num4 < ia.Length; num4++)
			{
				if (ia[num4] != num)
				{
					num4 += ia[num4] * 3;
					continue;
				}
				for (int i = num5 * num * 3; i < (num5 + 1) * num * 3; i++)
				{
					num4++;
					vertexArray[i] = ia[num4];
				}
				num5++;
			}
			this.createNormalArray(primitive);
			result = primitive;
		}
		return result;
	}
	
	/// <summary>
	/// Built-in shapes for building types 9, 11, 22 and 23, as vertex records plus one light value
	/// per record. Each light array has exactly as many entries as its table has records, because
	/// createPrimitive_Po indexes it by record. Other types return null for no == 0 and otherwise
	/// go to createPrimitive(t, p).
	/// </summary>
	public Primitive createPrimitive(int t, int p, int no)
	{
		Primitive result;
		if (t == 9)
		{
			int[] ia = new int[]
			{
				4, 25, -8, 19, -25, -8, 19, -25, -8, 0, 25, -8, 0,
				4, 25, -8, 0, 25, 26, 0, 25, 26, 19, 25, -8, 19,
				4, -25, 26, 0, -25, 26, 19, 25, 26, 19, 25, 26, 0,
				4, -25, 26, 0, -25, -8, 0, -25, -8, 19, -25, 26, 19,
				3, 0, 10, 36, 32, 33, 17, -32, 33, 17,
				3, -32, -15, 17, 0, 10, 36, -32, 33, 17,
				3, 32, -15, 17, 0, 10, 36, -32, -15, 17,
				3, 32, -15, 17, 32, 33, 17, 0, 10, 36,
				4, 19, -5, 41, -19, -5, 41, -19, -5, 25, 19, -5, 25,
				4, 19, 23, 25, 19, 23, 41, 19, -5, 41, 19, -5, 25,
				4, -19, 23, 25, -19, 23, 41, 19, 23, 41, 19, 23, 25,
				4, -19, -5, 25, -19, -5, 41, -19, 23, 41, -19, 23, 25,
				3, 0, 10, 54, 25, 29, 40, -25, 29, 40,
				3, -25, -11, 40, 0, 10, 54, -25, 29, 40,
				3, 25, -11, 40, 0, 10, 54, -25, -11, 40,
				3, 25, 29, 40, 0, 10, 54, 25, -11, 40
			};
			int[] light = new int[]
			{
				-1, -1, -1, -1, -1, -1, -1, -1,
				-1, -1, -1, -1, -1, -1, -1, -1
			};
			result = this.createPrimitive_Po(ia, p, light, no);
		}
		else if (t == 11)
		{
			int[] ia2 = new int[]
			{
				4, 48, -35, 60, -48, -35, 60, -48, -35, 0, 48, -35, 0,
				4, -48, -35, 60, -48, 40, 60, -48, 40, 0, -48, -35, 0,
				4, -48, 40, 60, 48, 40, 60, 48, 40, 0, -48, 40, 0,
				4, 48, 40, 60, 48, -35, 60, 48, -35, 0, 48, 40, 0,
				4, -48, 40, 60, -48, -35, 60, 48, -35, 60, 48, 40, 60,
				4, 47, -34, 59, -47, -34, 59, -47, -34, 0, 47, -34, 0,
				4, -47, -34, 59, -47, 39, 59, -47, 39, 0, -47, -34, 0,
				4, -47, 39, 59, 47, 39, 59, 47, 39, 0, -47, 39, 0,
				4, 47, 39, 59, 47, -34, 59, 47, -34, 0, 47, 39, 0
			};
			int[] light2 = new int[]
			{
				-1, -1, -1, -1, -1, 0, 0, 0, 0
			};
			result = this.createPrimitive_Po(ia2, p, light2, no);
		}
		else if (t == 22)
		{
			int[] ia3 = new int[]
			{
				4, 38, -10, 28, -48, -10, 28, -48, -10, 0, 38, -10, 0,
				4, 38, -10, 28, 38, -10, 0, 38, 48, 0, 38, 48, 28,
				4, -48, -10, 0, -48, -10, 28, -48, 48, 28, -48, 48, 0,
				4, -48, 48, 0, -48, 48, 28, 38, 48, 28, 38, 48, 0,
				4, 38, 48, 28, -48, 48, 28, -48, -10, 28, 38, -10, 28,
				4, 39, -11, 29, -39, -11, 29, -39, -11, 23, 39, -11, 23,
				4, 39, 39, 23, 39, 39, 29, 39, -11, 29, 39, -11, 23,
				4, 37, -9, 27, -47, -9, 27, -47, -9, 0, 37, -9, 0,
				4, -47, -9, 27, -47, 47, 27, -47, 47, 0, -47, -9, 0,
				4, -47, 47, 27, 37, 47, 27, 37, 47, 0, -47, 47, 0,
				4, 37, 47, 27, 37, -9, 27, 37, -9, 0, 37, 47, 0
			};
			int[] light3 = new int[]
			{
				-1, -1, -1, -1, -1, 0, 0, 0, 0, 0, 0
			};
			result = this.createPrimitive_Po(ia3, p, light3, no);
		}
		else if (t == 23)
		{
			int[] ia4 = new int[]
			{
				4, 48, -45, 60, -48, -45, 60, -48, -45, 0, 48, -45, 0,
				4, -48, -45, 60, -48, 47, 60, -48, 47, 0, -48, -45, 0,
				4, -48, 47, 60, 48, 47, 60, 48, 47, 0, -48, 47, 0,
				4, 48, 47, 60, 48, -45, 60, 48, -45, 0, 48, 47, 0,
				4, -48, 47, 60, -48, -45, 60, 48, -45, 60, 48, 47, 60,
				4, 47, -44, 59, -47, -44, 59, -47, -44, 0, 47, -44, 0,
				4, -47, -44, 59, -47, 46, 59, -47, 46, 0, -47, -44, 0,
				4, -47, 46, 59, 47, 46, 59, 47, 46, 0, -47, 46, 0,
				4, 47, 46, 59, 47, -44, 59, 47, -44, 0, 47, 46, 0
			};
			int[] light4 = new int[]
			{
				-1, -1, -1, -1, -1, 0, 0, 0, 0
			};
			result = this.createPrimitive_Po(ia4, p, light4, no);
		}
		else if (no == 0)
		{
			result = null;
		}
		else
		{
			result = this.createPrimitive(t, p);
		}
		return result;
	}
	
	/// <summary>
	/// Like createPrimitive(int[], int), but record k is kept only when light[k] is ≥ 0 for nor 0,
	/// or &lt; 0 for nor 512, so one table can be split into two primitives. Any other nor matches
	/// nothing and returns null. Normals are computed only for the nor-512 part.
	/// </summary>
	public Primitive createPrimitive_Po(int[] ia, int type, int[] light, int nor)
	{
		int num;
		if (type == 3)
		{
			num = 3;
		}
		else
		{
			num = 4;
		}
		int num3 = 0;
		for (int num2 = 0, num4 = 0; num2 < ia.Length; num2++, num4++)
		{
			if (ia[num2] == num)
			{
				if (nor == 0 && light[num4] >= 0)
				{
					num3++;
				}
				if (nor == 512 && light[num4] < 0)
				{
					num3++;
				}
			}
			num2 += ia[num2] * 3;
		}
		Primitive result;
		if (num3 == 0)
		{
			result = null;
		}
		else
		{
			Primitive primitive = new Primitive(type, nor | 12304, num3);
			int[] vertexArray = primitive.getVertexArray();
			int num7 = 0;
			for (int num5 = 0, num6 = 0; num5 < ia.Length; num5++, num6++)
			{
				if (ia[num5] != num)
				{
					num5 += ia[num5] * 3;
					continue;
				}
				if (nor == 0 && light[num6] < 0)
				{
					num5 += ia[num5] * 3;
					continue;
				}
				if (nor == 512 && light[num6] >= 0)
				{
					num5 += ia[num5] * 3;
					continue;
				}
				for (int i = num7 * num * 3; i < (num7 + 1) * num * 3; i++)
				{
					num5++;
					vertexArray[i] = ia[num5];
				}
				num7++;
			}
			if (nor == 0)
			{
				result = primitive;
			}
			else
			{
				this.createNormalArray(primitive);
				result = primitive;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Colour tables for buildings as (colour, -1) pairs. Types 10 and 21 are fixed. Other types
	/// below 21 darken the first four colours by (t-9)·264204, so type 12 turns 16772829 into
	/// 15980217. Types above 21 darken all five by (t-21)·526344.
	/// </summary>
	public int[] readBuildingColor(int t)
	{
		int[] array = null;
		int[] array2 = null;
		int[] array3 = null;
		int[] array4 = null;
		int[] result;
		if (t == 10)
		{
			array = new int[]
			{
				14540219,
				-1,
				14540219,
				-1,
				14540219,
				-1,
				6693393,
				-1,
				8930355,
				-1,
				14540260,
				-1,
				14540260,
				-1,
				14540260,
				-1,
				2236979,
				-1,
				4473941,
				-1,
				14540219,
				-1,
				14540219,
				-1,
				14540219,
				-1,
				6693393,
				-1,
				8930355,
				-1,
				14540260,
				-1,
				14540260,
				-1,
				14540260,
				-1,
				2236979,
				-1,
				4473941,
				-1
			};
			result = array;
		}
		else if (t == 21)
		{
			array2 = new int[]
			{
				13421772,
				-1,
				13421772,
				-1,
				13421772,
				-1,
				10066329,
				-1,
				3355545,
				-1,
				12298905,
				-1,
				12298905,
				-1,
				16777215,
				-1,
				16777215,
				-1,
				6706500,
				-1
			};
			result = array2;
		}
		else if (t < 21)
		{
			t -= 9;
			array3 = new int[]
			{
				16772829,
				-1,
				13421772,
				-1,
				16772829,
				-1,
				13421772,
				-1,
				11184810,
				-1
			};
			for (int i = 0; i < 8; i += 2)
			{
				array3[i] -= t * 264204;
			}
			result = array3;
		}
		else
		{
			t -= 21;
			array4 = new int[]
			{
				12303291,
				-1,
				11184810,
				-1,
				12303291,
				-1,
				11184810,
				-1,
				13421772,
				-1
			};
			for (int i = 0; i < 10; i += 2)
			{
				array4[i] -= t * 526344;
			}
			result = array4;
		}
		return result;
	}
	
	/// <summary>
	/// Cross product of the edges from vertex 0 to vertex 1 and from vertex 0 to vertex 2, not
	/// normalised. cross is applied to the first edge, which is returned. Vertices (0,0,0), (1,0,0)
	/// and (0,1,0) give (0,0,1).
	/// </summary>
	public Vector3D createNormalArray(int[] ia, int idx)
	{
		Vector3D vector3D = null;
		Vector3D vector3D2 = null;
		vector3D = new Vector3D(ia[idx + 3] - ia[idx], ia[idx + 4] - ia[idx + 1], ia[idx + 5] - ia[idx + 2]);
		vector3D2 = new Vector3D(ia[idx + 6] - ia[idx], ia[idx + 7] - ia[idx + 1], ia[idx + 8] - ia[idx + 2]);
		vector3D.cross(vector3D2);
		return vector3D;
	}
	
	/// <summary>
	/// One normal per face from its first three vertices: the stride is 12 ints for quads and 9 for
	/// triangles. Each is scaled by 4096 to fixed point and then normalised in place.
	/// </summary>
	public void createNormalArray(Primitive pr)
	{
		int[] normalArray = pr.getNormalArray();
		int num = 12;
		if (pr.getPrimitiveType() == 3)
		{
			num = 9;
		}
		for (int i = 0; i < pr.size(); i++)
		{
			Vector3D vector3D = this.createNormalArray(pr.getVertexArray(), i * num);
			normalArray[i * 3] = (int)(vector3D.getX() * 4096.0);
			normalArray[i * 3 + 1] = (int)(vector3D.getY() * 4096.0);
			normalArray[i * 3 + 2] = (int)(vector3D.getZ() * 4096.0);
			Primitive.normalize(normalArray, i * 3);
		}
	}
	
	public void checkMapVal_myx(int my, int mx)
	{
		this.checkMapVal_byx(my / 5, mx / 5);
	}
	
	/// <summary>
	/// The low bit of a block value is a "recheck" flag set by neighbours. A flagged block moves
	/// one step: down when no neighbour exceeds it by more than m_sba[16], up otherwise. The flag
	/// is then passed to all four neighbours. With own value 7, neighbour maximum 12 and m_sba[16]
	/// 2, 12 &gt; 9 so the value becomes 8.
	/// </summary>
	public void checkMapVal_byx(int by, int bx)
	{
		int mapVal_byx = this.getMapVal_byx(by, bx);
		if ((mapVal_byx & 1) != 0)
		{
			if (this.getNeiMapValMax_byx(by, bx) <= mapVal_byx + this.m_sba[16])
			{
				this.addMapVal_byx(by, bx, -1);
			}
			else
			{
				this.addMapVal_byx(by, bx, 1);
			}
			this.setMapValBit_byx(by - 1, bx, 1);
			this.setMapValBit_byx(by + 1, bx, 1);
			this.setMapValBit_byx(by, bx - 1, 1);
			this.setMapValBit_byx(by, bx + 1, 1);
		}
	}
	
	/// <summary>
	/// Hourly growth. Each station may nudge its own land value, then may place one H- or O-range
	/// building near itself, scaled by its unserved H or O count. Afterwards each road may extend
	/// one cell.
	/// </summary>
	public void develop()
	{
		for (int i = 0; i < Station.size(); i++)
		{
			if (Station.isValid(i) != 0)
			{
				int num = Station.m_y[i];
				int num2 = Station.m_x[i];
				if (this.RND_get(32) == 0)
				{
					// One time in 32 the station's block value rises by 3 while it is below the
					// square root of m_PLM/32, and falls by 1 otherwise.
					if (this.getMapVal_myx(num, num2) < Math.Sqrt(Station.m_PLM[i] >> 5))
					{
						this.addMapVal_myx(num, num2, 3);
					}
					else
					{
						this.addMapVal_myx(num, num2, -1);
					}
				}
				int num3 = 0;
				int num4 = 28 - this.m_sba[16] * 2;
				num4 *= num4;
				int num5 = 7 - this.m_sba[16];
				int num6 = 0;
				int num7 = Station.m_PDH[i];
				// When O demand exceeds H demand, an O-range building is tried with half that
				// demand, a -1 size penalty and half the spread.
				if (Station.m_PDH[i] < Station.m_PDO[i])
				{
					num3 = 1;
					num7 = Station.m_PDO[i] / 2;
					num6 = -1;
					num4 /= 2;
				}
				if (num7 >= 5)
				{
					// A product of two uniform draws concentrates offsets near the station. With
					// m_sba[16] 0 the spread is 28² = 784, so the largest offset is 783·783/4096 =
					// 149 cells.
					int num8 = this.RND_get(num4) * this.RND_get(num4) / 4096 * (this.RND_get(2) * 2 - 1);
					int num9 = this.RND_get(num4) * this.RND_get(num4) / 4096 * (this.RND_get(2) * 2 - 1);
					int num10 = num8 + Station.m_y[i];
					int num11 = num9 + Station.m_x[i];
					this.checkMapVal_myx(num10, num11);
					int num12 = this.eviction(num10, num11);
					if (num3 == 1)
					{
						// A neighbouring O-range building removes the penalty, and each neighbour
						// of type 22 or higher doubles the demand.
						if (this.getMapTyp(num10 - 1, num11) >= 21)
						{
							num6 = 0;
						}
						if (this.getMapTyp(num10 + 1, num11) >= 21)
						{
							num6 = 0;
						}
						if (this.getMapTyp(num10, num11 - 1) >= 21)
						{
							num6 = 0;
						}
						if (this.getMapTyp(num10, num11 + 1) >= 21)
						{
							num6 = 0;
						}
						if (this.getMapTyp(num10 - 1, num11) >= 22)
						{
							num7 *= 2;
						}
						if (this.getMapTyp(num10 + 1, num11) >= 22)
						{
							num7 *= 2;
						}
						if (this.getMapTyp(num10, num11 - 1) >= 22)
						{
							num7 *= 2;
						}
						if (this.getMapTyp(num10, num11 + 1) >= 22)
						{
							num7 *= 2;
						}
					}
					int roadNeighbor = this.getRoadNeighbor(num10, num11);
					// More adjoining road cells shorten the effective distance: 0 roads give 5, 1
					// gives 2, and 2 or more give 1.
					int num13 = 5 / (roadNeighbor + 1);
					// The cap keeps demand·900 below int.MaxValue, so the random range and the
					// added term below cannot overflow.
					if (num7 > 2386092)
					{
						num7 = 2386092;
					}
					// Size = fourth root of (random below 500·d plus 400·d), divided by
					// (distance·road factor/(7 - m_sba[16]) + 5), minus the eviction cost plus the
					// penalty. For d 10000 and distance 10 with one road, a draw of 2e6 gives
					// 49.5/7, which truncates to 7 on a type-2 cell and yields type 15.
					int num14 = (int)(Math.Sqrt(Math.Sqrt(this.RND_get(num7 * 500) + num7 * 400)) / ((this.abs(num8) + this.abs(num9)) * num13 / num5 + 5)) - num12 + num6;
					// Builds only if the new size beats what it replaces, or the cell is type 3.
					// The eviction cost int.MaxValue makes the size hugely negative, so such cells
					// are never built on.
					if (num14 >= 1 && (num14 >= num12 || this.getMapTyp(num10, num11) == 3))
					{
						if (num14 >= 12)
						{
							num14 = 12;
						}
						if (num3 == 0)
						{
							Station.m_PDH[i] = 0;
						}
						else
						{
							Station.m_PDO[i] = 0;
						}
						this.constructBuilding(num10, num11, num14 - 1 + num3 * 12 + 9);
						this.addMapVal_myx(num10, num11, 2);
					}
				}
			}
		}
		// Roads whose cell is no longer road or station are erased. Others extend one time in 32,
		// and only while the cell's land value is at least the Manhattan distance back to the
		// road's station building, so roads reach further from richer areas.
		for (int i = 0; i < Road.size(); i++)
		{
			if (Road.isValid(i) != 0)
			{
				int num = Road.m_my[i];
				int num2 = Road.m_mx[i];
				int mapTyp = this.getMapTyp(num, num2);
				if (mapTyp != 8 && this.isMapRoad(mapTyp) == 0)
				{
					Road.erase(i);
				}
				else
				{
					int num15 = Road.m_vy[i];
					int num16 = Road.m_vx[i];
					int mapTyp2 = this.getMapTyp(num + num15, num2 + num16);
					if (mapTyp2 != 8 && mapTyp2 != 4)
					{
						if (this.RND_get(32) <= 0)
						{
							int num17 = Road.m_sb[i];
							if (this.getMapVal_myx(num, num2) >= this.abs(StBuild.m_my[num17] - num) + this.abs(StBuild.m_mx[num17] - num2))
							{
								if (this.extendRoad(num, num2, Road.m_vy[i], Road.m_vx[i]) != 0)
								{
									Road.advance(i);
									// Lifts the road cell's block toward its richest neighbour,
									// leaving a gap of m_sba[16].
									int num18 = this.getNeiMapValMax_myx(num, num2) - this.getMapVal_myx(num, num2);
									if (num18 > this.m_sba[16])
									{
										this.addMapVal_myx(num, num2, num18 - this.m_sba[16]);
									}
								}
								else
								{
									Road.erase(i);
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes the next cell along the road: 5 for a step with vy 0, 6 otherwise, and 7 where it
	/// meets the other kind. setMapTyp corrects block counters for any building it replaces.
	/// </summary>
	public byte extendRoad(int my, int mx, int vy, int vx)
	{
		int num = my + vy;
		int num2 = mx + vx;
		int mapTyp = this.getMapTyp(num, num2);
		if (vy == 0)
		{
			if (mapTyp == 6 || mapTyp == 7)
			{
				this.setMapTyp(num, num2, 7);
			}
			else
			{
				this.setMapTyp(num, num2, 5);
			}
		}
		else if (mapTyp == 5 || mapTyp == 7)
		{
			this.setMapTyp(num, num2, 7);
		}
		else
		{
			this.setMapTyp(num, num2, 6);
		}
		return 1;
	}
	
	/// <summary>
	/// Picks a random model id for the type. constructBuilding2 then stores the new Building index
	/// in the cell.
	/// </summary>
	public void constructBuilding(int my, int mx, int t)
	{
		this.constructBuilding2(my, mx, t, this.rndID(t));
	}
	
	public void constructBuilding2(int my, int mx, int t, int id)
	{
		this.setMapTyp(my, mx, t);
		this.setMapIdx(my, mx, Building.add(my, mx, t, id));
	}
	
	/// <summary>
	/// Uses a caller-chosen Building index a (createMap numbers them in sequence) instead of
	/// letting Building.add assign one.
	/// </summary>
	public void constructBuilding_main(int my, int mx, int t, int id, int a)
	{
		this.setMapTyp(my, mx, t);
		this.setMapIdx(my, mx, a);
		Building.add_main(my, mx, t, id, a);
	}
	
	public void constructBuilding_main(int my, int mx, int t, int a)
	{
		this.constructBuilding_main(my, mx, t, this.rndID(t), a);
	}
	
	public int rndID(int t)
	{
		int[] buildingList = this.getBuildingList(t);
		return buildingList[this.RND_get(buildingList.Length)];
	}
	
	/// <summary>
	/// The list always starts with id 0, and adds 65536 + i for each plugin model i whose H and O
	/// levels match the type. Type 11 matches H level 3 with O level 0.
	/// </summary>
	public int[] getBuildingList(int t)
	{
		int num = 0;
		int num2 = 0;
		if (t >= 21)
		{
			num2 = t - 21 + 1;
		}
		else
		{
			num = t - 9 + 1;
		}
		int[] array = new int[1];
		for (int i = 0; i < this.m_iMPCnt; i++)
		{
			if (num == this.m_iMPHL[i] && num2 == this.m_iMPOL[i])
			{
				array = TUJLib.arrayadd(array, i + 65536);
			}
		}
		return array;
	}
	
	/// <summary>
	/// Distance between two of 8 ring directions: 1 and 7 are 2 apart, and 0 and 4 are 4 apart.
	/// </summary>
	public int diffVector(int a, int b)
	{
		int num = this.abs(a - b);
		int result;
		if (num < 4)
		{
			result = num;
		}
		else
		{
			result = 8 - num;
		}
		return result;
	}
	
	/// <summary>
	/// Euclidean distance between two stations' map positions.
	/// </summary>
	public float distance(int a, int b)
	{
		int dy = Station.m_y[a] - Station.m_y[b];
		int dx = Station.m_x[a] - Station.m_x[b];
		return TUJLib.sqrt_f(dy * dy + dx * dx);
	}
	
	/// <summary>
	/// Distance × 2^(m_sba[16]-1) × 360000 / ms. With distance 10, m_sba[16] 1 and a 10-minute trip
	/// (600000 ms) the result is 6. pow_2 of a negative gives 1, so m_sba[16] 0 scores like 1.
	/// </summary>
	public int getScheduledSpeed(float l, long ms)
	{
		return (int)((double)l * (double)((float)this.pow_2(this.m_sba[16] - 1)) * 360000.0 / (double)((float)ms));
	}
	
	/// <summary>
	/// 2D only. Draws a triangle whose tip lies two arrow-vectors from the rail cursor, with the
	/// vector scaled so 100 becomes half a block. The base sits a quarter-vector behind the cursor,
	/// spread half a vector either side along the perpendicular.
	/// </summary>
	public void drawArrow()
	{
		if (this.m_sba[5] > 0)
		{
			return;
		}
		int num = (this.m_iBlockSize + 1) / 2;
		int[] arrowVYX = this.getArrowVYX();
		int num2 = arrowVYX[0] * num / 50;
		int num3 = arrowVYX[1] * num / 50;
		int num4 = this.getPYfromRY(this.m_sdwa[13]);
		int num5 = this.getSXfromRX(this.m_sdwa[14]);
		int[] ys = new int[3];
		int[] xs = new int[3];
		ys[0] = num4 - num2 * 2;
		xs[0] = num5 + num3 * 2;
		num4 += num2 / 4;
		num5 -= num3 / 4;
		xs[1] = num5 + num2 / 2;
		ys[1] = num4 + num3 / 2;
		xs[2] = num5 - num2 / 2;
		ys[2] = num4 - num3 / 2;
		this.m_tug.setColor(16711680);
		this.m_tug.m_g.fillPolygon(xs, ys, 3);
	}
	
	/// <summary>
	/// Cost of replacing a cell in develop. int.MaxValue (never) for off-map, platform, road,
	/// station and owned cells. 0 for types 1 and 2, 2 for type 3, and 2·2^level for buildings, so
	/// type 12 gives 16.
	/// </summary>
	public int eviction(int y, int x)
	{
		int mapTyp = this.getMapTyp(y, x);
		int result;
		if (mapTyp == -1)
		{
			result = 2147483647;
		}
		else if (mapTyp == 4 || this.isMapRoad(mapTyp) != 0 || mapTyp == 8 || mapTyp == 0)
		{
			result = 2147483647;
		}
		else if (mapTyp == 2 || mapTyp == 1)
		{
			result = 0;
		}
		else if (mapTyp == 3)
		{
			result = 2;
		}
		else if (mapTyp < 21)
		{
			result = this.pow_2(mapTyp - 9) * 2;
		}
		else
		{
			result = this.pow_2(mapTyp - 21) * 2;
		}
		return result;
	}
	
	/// <summary>
	/// -1 when no rail meets the point and -2 when several do. Otherwise the angle between (w, v)
	/// and the only rail there.
	/// </summary>
	public int getDiffAngle(int z, int y, int x, int w, int v)
	{
		int[] array = null;
		array = Rail.getAll_RZYX(z, y, x);
		int num;
		if (array == null)
		{
			num = -1;
		}
		else if (array.Length == 1)
		{
			num = Rail.diffAngleYX360(w, v, array[0]);
		}
		else
		{
			num = -2;
		}
		return num;
	}
	
	/// <summary>
	/// Walks from the start point toward the cursor in steps of the direction reduced by its GCD:
	/// from cell (3,4) to (9,8) the step is (3,2). The walk stops at a rail end, a blocked
	/// junction, a station cell on the path, the cursor, negative height or 128 cells of travel. s
	/// == 0 only previews. s == 1 builds the segment and moves the start to its end, so the next
	/// call continues the line.
	/// </summary>
	public void extendRail(int s)
	{
		int num = this.m_iCmdPrm;
		this.m_sqwCost = 0L;
		int num2 = this.m_iFY / 100;
		int num3 = this.m_iFX / 100;
		int num4 = this.m_sdwa[13] / 100;
		int num5 = this.m_sdwa[14] / 100;
		int num6 = num4 - num2;
		int num7 = num5 - num3;
		int gcd = TUJLib.getGCD(num6, num7);
		int num8 = num6 / gcd;
		int num9 = num7 / gcd;
		int angleYX = TUJLib.getAngleYX360(num8, num9);
		int diffAngle = this.getDiffAngle(this.m_iFZ, this.m_iFY, this.m_iFX, num8, num9);
		// Only directions within 27° of the existing rail's line (or opposite it) are allowed. The
		// negative codes for no rail or several rails also pass.
		if (diffAngle <= 27 || diffAngle >= 153)
		{
			int num10 = 0;
			// m_iCmdPrm is a slope per step length, and 32767 means flat (no height change).
			if (num != 32767)
			{
				num10 = (int)((double)((float)num) * (double)FastMath.sqrt(num8 * num8 + num9 * num9));
			}
			int num11 = this.m_iFZ;
			int num12;
			int num13;
			this.m_sqwCost = 0L;
			int num16 = num8;
			int num17 = num9;
			while (true)
			{
				num11 += num10;
				num2 += num8;
				num3 += num9;
				num12 = num2 * 100;
				num13 = num3 * 100;
				num16 += num8;
				num17 += num9;
				int[] array = Rail.searchRailEnd(num11, num12, num13);
				// Reaching a rail end stops the walk there. One step is taken back if any rail
				// ending there differs from this direction by more than 30° in diaTime90's sense.
				if (array != null)
				{
					for (int i = 0; i < array.Length; i++)
					{
						if (TUJLib.diffAngle90(angleYX, Rail.getAngleYX360(array[i])) > 30)
						{
							num2 -= num8;
							num3 -= num9;
							break;
						}
					}
					break;
				}
				int[] array2 = Rail.getAll_RZYX(num11, num12, num13);
				if (array2 != null && Bunki.isSet(num11, num12, num13, angleYX, Rail.getVectorY(array2[0]), Rail.getVectorX(array2[0])) == 0)
				{
					num2 -= num8;
					num3 -= num9;
					break;
				}
				int[] useMeshRail_Buy = this.getUseMeshRail_Buy(this.m_iFY, this.m_iFX, num12, num13);
				int num14 = useMeshRail_Buy.Length;
				// Scans the cells from the start to here for a station cell (type 8). Finding one
				// steps back so the rail never runs through a station.
				while (num14 > 0 && this.getMapTyp(useMeshRail_Buy[num14 - 2], useMeshRail_Buy[num14 - 1]) != 8)
				{
					num14 -= 2;
				}
				if (num14 != 0)
				{
					num2 -= num8;
					num3 -= num9;
					break;
				}
				if (num2 == num4 && num3 == num5)
				{
					break;
				}
				if (num11 < 0 || this.abs(num16) >= 128 || this.abs(num17) >= 128)
				{
					break;
				}
			}
			this.m_sdwa[12] = num11;
			num12 = num2 * 100;
			num13 = num3 * 100;
			int num19 = num11 - this.m_iFZ;
			int num20 = num12 - this.m_iFY;
			int num21 = num13 - this.m_iFX;
			// The cost is half the 3D length in rail units.
			this.m_sqwCost += TUJLib.sqrt_sqw(num19 * num19 + num20 * num20 + num21 * num21) / 2L;
			if (s == 0)
			{
				int num22 = 16776960;
				byte el;
				if (num != 32767)
				{
					el = 1;
				}
				else
				{
					el = 0;
				}
				this.putRail(this.m_iFY, this.m_iFX, num12, num13, num22, el);
				return;
			}
			// After building, the cursor is moved the same distance beyond the new end and the
			// view follows, so repeated commits extend a straight line.
			this.addRail(this.m_iFZ, this.m_iFY, this.m_iFX, num11, num12, num13);
			this.m_iFZ = num11;
			this.m_iFY = num12;
			this.m_iFX = num13;
			this.m_iFCY += num20;
			this.m_iFCX += num21;
			this.m_sdwa[12] = num11 + num19;
			this.m_sdwa[13] = num12 + num20;
			this.m_sdwa[14] = num13 + num21;
			this.m_sdwa[15] += num20;
			this.m_sdwa[16] += num21;
		}
	}
	
	/// <summary>
	/// Reduces the direction by its GCD and takes a probe point 4 units along the rail from each
	/// end. From (0,0) to (300,600) the GCD is 300 and the probe offset is (4,8). Where Bunki.isSet
	/// reports a junction is needed, one is added, splitting the rails there. Blocks, signals and
	/// train blocks are then refreshed and the land under the rail is bought.
	/// </summary>
	public void addRail(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		int num = ty - fy;
		int num2 = tx - fx;
		int gcd = TUJLib.getGCD(num, num2);
		num /= gcd;
		num2 /= gcd;
		num *= 4;
		num2 *= 4;
		int num3 = TUJLib.getAngleYX360(ty - fy, tx - fx);
		if (Bunki.isSet(fz, fy, fx, num3, fy + num, fx + num2) != 0)
		{
			this.addPoint(fz, fy, fx, num3, 1);
		}
		// The far end looks back along the rail, so its angle is turned 180°.
		num3 += 180;
		num3 %= 360;
		if (Bunki.isSet(tz, ty, tx, num3, ty - num, tx - num2) != 0)
		{
			this.addPoint(tz, ty, tx, num3, 1);
		}
		Heisoku.addRail(fz, fy, fx, tz, ty, tx);
		Heisoku.checkSignalAntennaHeisoku(fz, fy, fx);
		Heisoku.checkSignalAntennaHeisoku(tz, ty, tx);
		Train.renewHeisoku();
		this.buyTochi(this.getUseMeshRail_Buy(fy, fx, ty, tx));
	}
	
	/// <summary>
	/// Planar length, doubled when either end is raised and halved on the ground.
	/// </summary>
	public int getCostConstructRail(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		int length = TUJLib.getLength(fy, fx, ty, tx);
		if (fz > 0 || tz > 0)
		{
			length *= 2;
		}
		else
		{
			length /= 2;
		}
		return length;
	}
	
	/// <summary>
	/// Sums getPrice over (y, x) pairs.
	/// </summary>
	public int getCostBuyGround(int[] am)
	{
		int num = 0;
		for (int i = 0; i < am.Length; i += 2)
		{
			num += this.getPrice(am[i], am[i + 1]);
		}
		return num;
	}
	
	/// <summary>
	/// Cells crossed by the segment, as flat (y, x) pairs, leaving out platform cells (type 4) so
	/// they are not bought again.
	/// </summary>
	public int[] getUseMeshRail_Buy(int fy, int fx, int ty, int tx)
	{
		int[] useMeshRail = Sub.getUseMeshRail(fy, fx, ty, tx);
		int[] array = new int[0];
		for (int i = 0; i < useMeshRail.Length; i += 2)
		{
			int mapTyp = this.getMapTyp(useMeshRail[i], useMeshRail[i + 1]);
			if (mapTyp != 4)
			{
				array = TUJLib.arrayadd(array, useMeshRail[i]);
				array = TUJLib.arrayadd(array, useMeshRail[i + 1]);
			}
		}
		return array;
	}
	
	/// <summary>
	/// getDirection folds a bit mask into 4 directions, and the result is their distance on a ring
	/// of 4: directions 0 and 3 are 1 apart.
	/// </summary>
	public int getAngle(int pa, int pb)
	{
		int num = this.getDirection(pa);
		int num2 = this.getDirection(pb);
		int num3 = this.abs(num - num2);
		int result;
		if (num3 < 2)
		{
			result = num3;
		}
		else
		{
			result = 4 - num3;
		}
		return result;
	}
	
	public int getClrR(int c)
	{
		return this.getByteFromInt(c, 2);
	}
	
	public int getClrG(int c)
	{
		return this.getByteFromInt(c, 1);
	}
	
	public int getClrB(int c)
	{
		return this.getByteFromInt(c, 0);
	}
	
	/// <summary>
	/// n 0 and 1 are masked bytes. Any other n returns v &gt;&gt; 16 unmasked, so bits above 24
	/// would appear in the result.
	/// </summary>
	public int getByteFromInt(int v, int n)
	{
		int result;
		if (n == 0)
		{
			result = (v & 255);
		}
		else if (n == 1)
		{
			result = (v >> 8 & 255);
		}
		else
		{
			result = (v >> 16);
		}
		return result;
	}
	
	/// <summary>
	/// Milliseconds since midnight, with times before 03:00 moved to the end of the previous day:
	/// 01:00 (3600000) becomes 90000000.
	/// </summary>
	public int getDiaRecordTime()
	{
		int num = (int)(this.m_la[0] % 86400000L);
		if (num < 10800000)
		{
			num += 86400000;
		}
		return num;
	}
	
	/// <summary>
	/// Divides by 18432000000 after an offset. getUfM adds half that unit to give the middle of
	/// unit a, so getMfU(getUfM(a)) returns a because half a unit plus 626065408 is still less than
	/// one unit.
	/// </summary>
	public int getMfU(long a)
	{
		return (int)((a + 626065408L) / 18432000000L);
	}
	
	/// <summary>
	/// Rounds to the nearest multiple of 288000000, the unit getUfR produces, so getRfU(getUfR(a))
	/// returns a.
	/// </summary>
	public int getRfU(long a)
	{
		return (int)((a + 144000000L) / 288000000L);
	}
	
	public long getUfM(int a)
	{
		return a * 1152L * 1000L * 1000L * 16L + 9216000000L;
	}
	
	public long getUfR(int a)
	{
		return a * 1152L * 1000L * 250L;
	}
	
	/// <summary>
	/// Three y spaces: M is map cells, R is rail units (100 per cell) and S is screen rows counted
	/// upward from the bottom. P is pixel rows from the top, P = height - S - 1. The view centre
	/// m_sdwa[15] in R sits at the middle of the screen.
	/// </summary>
	public int getMYfromSY(int y)
	{
		return this.getMYfromRY(this.getRYfromSY(y));
	}
	
	public int getMYfromRY(int y)
	{
		return y / 100;
	}
	
	/// <summary>
	/// Height 480, block 20, centre 1000: S 280 gives (280-240)·100/20 + 1000 = 1200. Integer
	/// division truncates toward zero, so points just below the centre round toward it.
	/// </summary>
	public int getRYfromSY(int y)
	{
		y -= this.getHeight() / 2;
		y = y * 100 / this.m_iBlockSize;
		return y + this.m_sdwa[15];
	}
	
	public int getRYfromPY(int y)
	{
		return this.getRYfromSY(this.getHeight() - y - 1);
	}
	
	public int getRYfromMY(int y)
	{
		return y * 100;
	}
	
	public int getRYfromMYC(int y)
	{
		return this.getRYfromMY(y) + 50;
	}
	
	public int getSYfromMY(int y)
	{
		return this.getSYfromRY(y * 100);
	}
	
	public int getPYfromMY(int y)
	{
		return this.getHeight() - this.getSYfromMY(y) - 1;
	}
	
	public int getPYfromMY_AY()
	{
		return this.getPYfromMY(this.m_swa[4]);
	}
	
	/// <summary>
	/// The inverse of getRYfromSY: R 1200 with the same values gives S 280 and P 199.
	/// </summary>
	public int getSYfromRY(int y)
	{
		y -= this.m_sdwa[15];
		y = y * this.m_iBlockSize / 100;
		return y + this.getHeight() / 2;
	}
	
	public int getPYfromRY(int y)
	{
		return this.getHeight() - this.getSYfromRY(y) - 1;
	}
	
	public int getMXfromSX(int x)
	{
		return this.getMXfromRX(this.getRXfromSX(x));
	}
	
	public int getMXfromRX(int x)
	{
		return x / 100;
	}
	
	public int getRXfromSX(int x)
	{
		x -= this.getWidth() / 2;
		x = x * 100 / this.m_iBlockSize;
		return x + this.m_sdwa[16];
	}
	
	public int getRXfromMX(int x)
	{
		return x * 100;
	}
	
	public int getRXfromMXC(int x)
	{
		return this.getRXfromMX(x) + 50;
	}
	
	public int getSXfromMX(int x)
	{
		return this.getSXfromRX(x * 100);
	}
	
	public int getSXfromMX_AX()
	{
		return this.getSXfromMX(this.m_swa[5]);
	}
	
	public int getSXfromRX(int x)
	{
		x -= this.m_sdwa[16];
		x = x * this.m_iBlockSize / 100;
		return x + this.getWidth() / 2;
	}
	
	/// <summary>
	/// Maps a pixel row into the sketch bitmap that covers the whole map, flipped so the top bitmap
	/// row is the top map row.
	/// </summary>
	public int getBYfromPY(int y)
	{
		y = this.getRYfromPY(y);
		y = this.m_swa[0] * 100 - y;
		return (int)(this.m_iBMPHeight * (long)y / (this.m_swa[0] * 100));
	}
	
	public int getBXfromSX(int x)
	{
		x = this.getRXfromSX(x);
		return (int)(this.m_iBMPWidth * (long)x / (this.m_swa[1] * 100));
	}
	
	public int getBHfromSH(int h)
	{
		return this.m_iBMPHeight * h / this.m_iBlockSize / this.m_swa[0];
	}
	
	public int getBWfromSW(int w)
	{
		return this.m_iBMPWidth * w / this.m_iBlockSize / this.m_swa[1];
	}
	
	/// <summary>
	/// The 10-minute slot of the day, 0–143: 13:25 is minute 805, so slot 80.
	/// </summary>
	public int getDiaTime()
	{
		return (int)(this.m_la[0] / 1000L / 60L / 10L % 144L);
	}
	
	public int getDirection(int p)
	{
		int result;
		if ((p & 17) != 0)
		{
			result = 0;
		}
		else if ((p & 34) != 0)
		{
			result = 1;
		}
		else if ((p & 68) != 0)
		{
			result = 2;
		}
		else if ((p & 136) != 0)
		{
			result = 3;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	/// <summary>
	/// m_sba[15] picks the M, S or T font. States before S_MAP always use M.
	/// </summary>
	public DJFont getDJFont()
	{
		DJFont result;
		if (this.m_sba[15] == 0 || this.m_iState < S_MAP)
		{
			result = this.m_fontM;
		}
		else if (this.m_sba[15] == 1)
		{
			result = this.m_fontS;
		}
		else
		{
			result = this.m_fontT;
		}
		return result;
	}
	
	public int getFontSize()
	{
		return this.getDJFont().getHeight();
	}
	
	/// <summary>
	/// Whole hours since the clock's zero, so comparing two calls detects an hour boundary.
	/// </summary>
	public int getHour(int ams)
	{
		return (int)((this.m_la[0] + ams) / 1000L / 60L / 60L);
	}
	
	public int getHour()
	{
		return this.getHour(0);
	}
	
	/// <summary>
	/// About 64·2^(v/32): value 0 gives 64 and 32 gives 128. Odd values price like the even value
	/// below them.
	/// </summary>
	public int getLandValue(int v)
	{
		return this.pow_2_16(v / 2) / 4;
	}
	
	/// <summary>
	/// An off-map block reads as -1, which halves to 0, so it prices as 64.
	/// </summary>
	public int getLandValue_myx(int my, int mx)
	{
		return this.getLandValue(this.getMapVal_byx(my / 5, mx / 5));
	}
	
	public int getLandValue_byx(int by, int bx)
	{
		return this.getLandValue(this.getMapVal_byx(by, bx));
	}
	
	/// <summary>
	/// How many half-width characters fit, taking such a character as half the font height.
	/// </summary>
	public int getTextWidth()
	{
		return this.getWidth() * 2 / this.getFontSize();
	}
	
	/// <summary>
	/// Index of the lowest set bit among the low 8, or -1 when none is set.
	/// </summary>
	public int getVector(int d)
	{
		int result;
		if ((d & 1) != 0)
		{
			result = 0;
		}
		else if ((d & 2) != 0)
		{
			result = 1;
		}
		else if ((d & 4) != 0)
		{
			result = 2;
		}
		else if ((d & 8) != 0)
		{
			result = 3;
		}
		else if ((d & 16) != 0)
		{
			result = 4;
		}
		else if ((d & 32) != 0)
		{
			result = 5;
		}
		else if ((d & 64) != 0)
		{
			result = 6;
		}
		else if ((d & 128) != 0)
		{
			result = 7;
		}
		else
		{
			result = -1;
		}
		return result;
	}
	
	/// <summary>
	/// Ring distance on 8 directions. A difference of 4 stays 4.
	/// </summary>
	public int getVectorDiff(int v, int w)
	{
		int num = this.abs(v - w);
		if (num > 4)
		{
			num = 8 - num;
		}
		return num;
	}
	
	public int getVectorDiffFromD(int a, int b)
	{
		return this.getVectorDiff(this.getVector(a), this.getVector(b));
	}
	
	public int getMapVal_myx(int my, int mx)
	{
		return this.getMapVal_byx(my / 5, mx / 5);
	}
	
	/// <summary>
	/// One block covers 5×5 map cells. Off-map blocks read as -1, which the setters and neighbour
	/// scans treat as absent.
	/// </summary>
	public int getMapVal_byx(int by, int bx)
	{
		int result;
		if (by < 0 || by >= Sub.m_iBY || bx < 0 || bx >= Sub.m_iBX)
		{
			result = -1;
		}
		else
		{
			result = Block.getLandValue(by * Sub.m_iBX + bx);
		}
		return result;
	}
	
	public float getNeiMapValAvg_myx(int my, int mx)
	{
		return this.getNeiMapValAvg_byx(my / 5, mx / 5);
	}
	
	/// <summary>
	/// Averages only the in-map side neighbours. A block with none divides 0 by 0 and yields NaN.
	/// </summary>
	public float getNeiMapValAvg_byx(int by, int bx)
	{
		int num = 0;
		int num2 = 0;
		int num3 = this.getMapVal_byx(by - 1, bx);
		if (num3 >= 0)
		{
			num += num3;
			num2++;
		}
		num3 = this.getMapVal_byx(by, bx - 1);
		if (num3 >= 0)
		{
			num += num3;
			num2++;
		}
		num3 = this.getMapVal_byx(by, bx + 1);
		if (num3 >= 0)
		{
			num += num3;
			num2++;
		}
		num3 = this.getMapVal_byx(by + 1, bx);
		if (num3 >= 0)
		{
			num += num3;
			num2++;
		}
		return (float)((double)((float)num) / (double)((float)num2));
	}
	
	/// <summary>
	/// Largest side-neighbour value, never below 0, since off-map neighbours read -1.
	/// </summary>
	public int getNeiMapValMax_byx(int by, int bx)
	{
		int num = 0;
		int mapVal_byx = this.getMapVal_byx(by - 1, bx);
		if (mapVal_byx > num)
		{
			num = mapVal_byx;
		}
		mapVal_byx = this.getMapVal_byx(by, bx - 1);
		if (mapVal_byx > num)
		{
			num = mapVal_byx;
		}
		mapVal_byx = this.getMapVal_byx(by, bx + 1);
		if (mapVal_byx > num)
		{
			num = mapVal_byx;
		}
		mapVal_byx = this.getMapVal_byx(by + 1, bx);
		if (mapVal_byx > num)
		{
			num = mapVal_byx;
		}
		return num;
	}
	
	public int getNeiMapValMax_myx(int my, int mx)
	{
		return this.getNeiMapValMax_byx(my / 5, mx / 5);
	}
	
	/// <summary>
	/// Type codes used in this file: 0 owned land, 1 and 2 open, 3 grown in createMap, 4 rail or
	/// platform (index into Form when ≥ 0), 5–7 road, 8 station, 9–20 H-range and 21–32 O-range
	/// buildings. Off-map cells read as -1.
	/// </summary>
	public int getMapTyp(int y, int x)
	{
		int result;
		if (y < 0 || y >= this.m_swa[0] || x < 0 || x >= this.m_swa[1])
		{
			result = -1;
		}
		else
		{
			result = this.m_sbaMapTyp[y * this.m_swa[1] + x];
		}
		return result;
	}
	
	public int getMapIdx(int y, int x)
	{
		int result;
		if (y < 0 || y >= this.m_swa[0] || x < 0 || x >= this.m_swa[1])
		{
			result = -1;
		}
		else
		{
			result = this.m_sdwaMapIdx[y * this.m_swa[1] + x];
		}
		return result;
	}
	
	/// <summary>
	/// Picks a road type from the cell's neighbours: 17 from the x side, 68 from the y side, and 85
	/// from both, giving 5, 6 or 7. Platform, station and crossing cells return -1.
	/// </summary>
	public int getRoadExtends(int a)
	{
		int mapTyp = this.m_sbaMapTyp[a];
		if (mapTyp == 4 || mapTyp == 8 || mapTyp == 7)
		{
			return -1;
		}
		int num = this.getRoadExtends_main(a, -1, 0) | this.getRoadExtends_main(a, 1, 0) | this.getRoadExtends_main(a, 0, -1) | this.getRoadExtends_main(a, 0, 1);
		int result;
		if (num == 17)
		{
			result = 5;
		}
		else if (num == 68)
		{
			result = 6;
		}
		else if (num == 85)
		{
			result = 7;
		}
		else
		{
			result = -1;
		}
		return result;
	}
	
	/// <summary>
	/// A matching road neighbour counts directly. A station neighbour, or a platform neighbour with
	/// an index, counts only if the cell beyond it is a station, or an indexed platform after a
	/// station, so roads join across a station or its platform.
	/// </summary>
	public int getRoadExtends_main(int a, int w, int v)
	{
		int num = a / this.m_swa[1] + w;
		int num2 = a % this.m_swa[1] + v;
		int mapTyp = this.getMapTyp(num, num2);
		if ((mapTyp == 6 || mapTyp == 7) && w != 0)
		{
			return 68;
		}
		if ((mapTyp == 5 || mapTyp == 7) && v != 0)
		{
			return 17;
		}
		byte b = 0;
		if (mapTyp == 8)
		{
			b = 1;
		}
		else if (mapTyp != 4 || this.getMapIdx(num, num2) == -1)
		{
			return 0;
		}
		num += w;
		num2 += v;
		if (this.getMapTyp(num, num2) != 8)
		{
			if (this.getMapTyp(num, num2) != 4 || this.getMapIdx(num, num2) == -1 || b == 0)
			{
				return 0;
			}
		}
		if (v == 0)
		{
			return 68;
		}
		return 17;
	}
	
	/// <summary>
	/// Counts type-5 cells directly above and below and type-6 cells directly left and right.
	/// </summary>
	public int getRoadNeighbor(int y, int x)
	{
		int num = 0;
		if (this.getMapTyp(y - 1, x) == 5)
		{
			num++;
		}
		if (this.getMapTyp(y + 1, x) == 5)
		{
			num++;
		}
		if (this.getMapTyp(y, x - 1) == 6)
		{
			num++;
		}
		if (this.getMapTyp(y, x + 1) == 6)
		{
			num++;
		}
		return num;
	}
	
	/// <summary>
	/// The arrow direction scaled to length 100.
	/// </summary>
	public int[] getArrowVYX()
	{
		return TUJLib.getVector_Len(this.m_iArrowY, this.m_iArrowX, 100);
	}
	
	/// <summary>
	/// a changes the zoom level m_swa[2], which wraps from below 1 to 7. The block is the larger of
	/// min(width, height)·8/level/20 and the size that fits the map height (at least 1). With 480
	/// pixels and level 7: 3840/7 = 548, then /20 = 27.
	/// </summary>
	public byte renewBlockSize(int a)
	{
		if (this.m_swa[0] == 0)
		{
			return 0;
		}
		this.m_iDiaSizeY = this.getHeight() / 80;
		this.m_iDiaSizeX = this.getWidth() / 80;
		int iBlockSize = this.m_iBlockSize;
		this.m_swa[2] = (short)(this.m_swa[2] + a);
		if (this.m_swa[2] < 1)
		{
			this.m_swa[2] = 7;
		}
		int i;
		if (this.getHeight() < this.getWidth())
		{
			i = this.getHeight();
		}
		else
		{
			i = this.getWidth();
		}
		int num = i;
		int num2;
		if (1 > num / this.m_swa[0])
		{
			num2 = 1;
		}
		else
		{
			num2 = num / this.m_swa[0];
		}
		int num3 = num2;
		int num4;
		if (num * 8 / this.m_swa[2] / 20 > num3)
		{
			num4 = num * 8 / this.m_swa[2] / 20;
		}
		else
		{
			num4 = num3;
		}
		this.m_iBlockSize = num4;
		// In 2D the cursor is pulled back inside the screen margins after the size changes.
		if (this.m_sba[5] == 0)
		{
			if (this.m_bCursorR != 0)
			{
				while (this.getPYfromRY(this.m_sdwa[13]) < this.getFontSize() + this.m_iBlockSize)
				{
					this.m_sdwa[13] -= 100;
				}
				while (this.getPYfromRY(this.m_sdwa[13]) > this.getHeight() - this.getFontSize())
				{
					this.m_sdwa[13] += 100;
				}
				while (this.getSXfromRX(this.m_sdwa[14]) > this.getWidth() - this.m_iBlockSize * 2)
				{
					this.m_sdwa[14] -= 100;
				}
				while (this.getSXfromRX(this.m_sdwa[14]) < this.m_iBlockSize)
				{
					this.m_sdwa[14] += 100;
				}
			}
			else
			{
				while (this.getPYfromMY_AY() < this.getFontSize() + this.m_iBlockSize)
				{
					this.m_swa[4] = (short)(this.m_swa[4] - 1);
				}
				while (this.getPYfromMY_AY() > this.getHeight() - this.getFontSize())
				{
					this.m_swa[4] = (short)(this.m_swa[4] + 1);
				}
				while (this.getSXfromMX_AX() > this.getWidth() - this.m_iBlockSize * 2)
				{
					this.m_swa[5] = (short)(this.m_swa[5] - 1);
				}
				while (this.getSXfromMX_AX() < this.m_iBlockSize)
				{
					this.m_swa[5] = (short)(this.m_swa[5] + 1);
				}
			}
		}
		// Returns 1 when the block size changed, or when a positive a hits the fit-the-map floor,
		// so the caller still reacts to that key.
		return (byte)((iBlockSize != this.m_iBlockSize || (iBlockSize == num2 && a > 0)) ? 1 : 0);
	}
	
	public void renewDiaPos()
	{
		this.m_iDiaPos = this.getDiaTime();
	}
	
	/// <summary>
	/// Advances simulated time by up to ms, in chunks of at most one hour, cut at each hour
	/// boundary so hourly updates run once per hour crossed. Nothing runs while m_sba[2] is set.
	/// During a paint the call is deferred with m_bWaitNF. Returns the ms consumed.
	/// </summary>
	public int nextFrame(int ms)
	{
		if (ms == 0 || this.m_sba[2] > 0)
		{
			return 0;
		}
		if (this.m_bPaint == 1)
		{
			this.m_bWaitNF = 1;
			return 0;
		}
		this.m_bNextFrame = 1;
		this.m_bWaitNF = 0;
		int num = 0;
		do
		{
			int num2;
			if (ms - num < 3600000)
			{
				num2 = ms - num;
			}
			else
			{
				num2 = 3600000;
			}
			int ms2 = num2;
			long hour = this.getHour(ms2);
			// From 00:59:50 with ms 30000, the chunk is cut to 10000 so it ends exactly on the
			// hour.
			if (hour != this.getHour())
			{
				ms2 = (int)(3600000L - this.m_la[0] % 3600000L);
			}
			hour = this.getHour();
			int num3 = this.advanceTrain(ms2);
			num += num3;
			if (this.getHour() != hour)
			{
				// The hour just finished is passed, so the daily part of renewPassenger runs only
				// after the first hour of each day.
				this.renewPassenger((int)(hour % 24L));
				this.develop();
				if (this.putDT() != 0)
				{
					this.m_bNextFrame = 0;
					this.m_bRepaint = 0;
					this.repaint();
					return num;
				}
			}
			// Stops at the fixed last clock value or when advanceTrain returned early.
			if (this.m_la[0] == 165542400000L || num3 != ms2)
			{
				break;
			}
		}
		while (ms > num);
		this.putDT();
		this.m_bNextFrame = 0;
		if (this.m_bRepaint == 1 && this.m_bPaint == 0)
		{
			this.m_bRepaint = 0;
			this.repaint();
		}
		return num;
	}
	
	public void getTimeString(ref J_String a, long t)
	{
		Calendar instance = Calendar.getInstance();
		instance.setTimeInMillis(t);
		this.getTimeString_main(ref a, instance);
	}
	
	/// <summary>
	/// Wider text areas show more calendar fields: four from 25 characters, three from 23, two
	/// below that.
	/// </summary>
	public void getTimeString_main(ref J_String a, Calendar c)
	{
		int textWidth = this.getTextWidth();
		if (textWidth >= 25)
		{
			this.createTimeString(ref a, c.get(4), c.get(5), c.get(6), c.get(7));
		}
		else if (textWidth >= 23)
		{
			this.createTimeString(ref a, c.get(4), c.get(5), c.get(6));
		}
		else
		{
			this.createTimeString(ref a, c.get(4), c.get(5));
		}
	}
	
	/// <summary>
	/// Uses the view centre cut to whole cells, so the cursor snaps to the grid rather than sitting
	/// at getSYfromMY's exact position.
	/// </summary>
	public int getCursorY(int y)
	{
		return (y - this.m_sdwa[15] / 100) * this.m_iBlockSize + this.getHeight() / 2;
	}
	
	public int getCursorX(int x)
	{
		return (x - this.m_sdwa[16] / 100) * this.m_iBlockSize + this.getWidth() / 2;
	}
	
	/// <summary>
	/// In 2D, draws the rail cursor with a crosshair. The cursor height is copied from the start
	/// height. Without a start point only the coordinates are shown. Otherwise the start is marked
	/// and the preview follows m_iFT: 0 and 10 extendRail, 50 and 60 a straight line, 100 and 101
	/// buy and sell regions, and 300 and 301 a line whose colour shows whether m_sqwCost was set to
	/// -1.
	/// </summary>
	public void putCursorR(Graphics g)
	{
		if (this.m_sba[5] == 0)
		{
			int num = this.getPYfromRY(this.m_sdwa[13]);
			int num2 = this.getSXfromRX(this.m_sdwa[14]);
			this.m_tug.setColor(0);
			g.drawRect(num2 - 4, num - 4, 9, 9);
			g.drawRect(num2 - 2, num - 2, 5, 5);
			this.m_tug.setColor(16777215);
			g.drawRect(num2 - 3, num - 3, 7, 7);
			g.drawLine(0, num, this.getWidth(), num);
			g.drawLine(num2, 0, num2, this.getHeight());
		}
		this.m_sdwa[12] = this.m_iFZ;
		if (this.m_iFY == -1)
		{
			this.putCoordinateR();
			return;
		}
		if (this.m_sba[5] == 0)
		{
			int num = this.getPYfromRY(this.m_iFY);
			int num2 = this.getSXfromRX(this.m_iFX);
			this.m_tug.setColor(16711680);
			g.drawRect(num2 - 5, num - 5, 11, 11);
			g.drawRect(num2 - 3, num - 3, 7, 7);
			this.m_tug.setColor(0);
			g.drawRect(num2 - 4, num - 4, 9, 9);
		}
		if (this.m_iFT == 0 || this.m_iFT == 10)
		{
			this.extendRail(0);
		}
		if (this.m_iFT == 50 || this.m_iFT == 60)
		{
			byte b;
			if (this.m_iFZ > 0 || this.m_sdwa[12] > 0)
			{
				b = 1;
			}
			else
			{
				b = 0;
			}
			this.putRail(this.m_iFY, this.m_iFX, this.m_sdwa[13], this.m_sdwa[14], 255, b);
		}
		if (this.m_iFT == 100)
		{
			this.selectRegion(this.m_iFY, this.m_iFX, this.m_swa[4], this.m_swa[5], -1);
		}
		if (this.m_iFT == 101)
		{
			this.selectRegion(this.m_iFY, this.m_iFX, this.m_swa[4], this.m_swa[5], -2);
		}
		if (this.m_iFT == 300)
		{
			int c = 16776960;
			if (this.m_sqwCost == -1L)
			{
				c = 16711680;
			}
			this.putRail(this.m_iFY, this.m_iFX, this.m_sdwa[13], this.m_sdwa[14], c, 0);
		}
		if (this.m_iFT == 301)
		{
			int c2 = 255;
			if (this.m_sqwCost == -1L)
			{
				c2 = 16711680;
			}
			this.putRail(this.m_iFY, this.m_iFX, this.m_sdwa[13], this.m_sdwa[14], c2, 0);
		}
		this.putCoordinateR();
	}
	
	/// <summary>
	/// Land value plus a building premium. Types 0 and 4 cost nothing and type 3 adds 100. Level L
	/// in either building range adds 2^L·(L+2)·200, so type 12 adds 8·5·200 = 8000.
	/// </summary>
	public int getPrice(int my, int mx)
	{
		int mapTyp = this.getMapTyp(my, mx);
		int landValue_myx = this.getLandValue_myx(my, mx);
		int result;
		if (mapTyp == 0)
		{
			result = 0;
		}
		else if (mapTyp == 4)
		{
			result = 0;
		}
		else if (mapTyp == 3)
		{
			result = landValue_myx + 100;
		}
		else if (mapTyp >= 9 && mapTyp <= 20)
		{
			mapTyp -= 9;
			result = landValue_myx + this.pow_2(mapTyp) * (mapTyp + 2) * 200;
		}
		else if (mapTyp >= 21 && mapTyp <= 32)
		{
			mapTyp -= 21;
			result = landValue_myx + this.pow_2(mapTyp) * (mapTyp + 2) * 200;
		}
		else
		{
			result = landValue_myx;
		}
		return result;
	}
	
	/// <summary>
	/// Walks the inclusive rectangle from (y, x) to (w, v) in either direction. s ≥ -1 prices
	/// buyable cells and, for s ≥ 0, converts them to type s. s from -9 to -2 sums the land value
	/// of owned cells, and -3 also releases them to type 1. Lower s charges 20 per platform cell.
	/// 3D marks cells in m_sbaSelectRegion and 2D outlines them. Returns the land value in the
	/// first mode.
	/// </summary>
	public int selectRegion(int y, int x, int w, int v, int s)
	{
		int num = 0;
		if (this.m_sba[5] > 0)
		{
			for (int i = 0; i < this.m_swa[0] * this.m_swa[1]; i++)
			{
				this.m_sbaSelectRegion[i] = 0;
			}
		}
		this.m_sqwCost = 0L;
		this.m_tug.setColor(6710886);
		int num2 = y;
		while (true)
		{
			int num3 = x;
			while (true)
			{
				if (s >= -1)
				{
					if (this.isBuyLand(num2, num3) != 0)
					{
						if (this.m_sba[5] > 0)
						{
							this.m_sbaSelectRegion[num2 * this.m_swa[1] + num3] = 1;
						}
						else
						{
							this.m_tug.m_g.drawRect(this.getSXfromMX(num3), this.getPYfromMY(num2) - this.m_iBlockSize, this.m_iBlockSize, this.m_iBlockSize);
						}
						this.m_sqwCost += this.getPrice(num2, num3);
						num += this.getLandValue_myx(num2, num3);
						if (s >= 0)
						{
							this.setMapTyp(num2, num3, s);
						}
					}
				}
				else if (s > -10)
				{
					if (this.getMapTyp(num2, num3) == 0)
					{
						if (this.m_sba[5] > 0)
						{
							this.m_sbaSelectRegion[num2 * this.m_swa[1] + num3] = 1;
						}
						else
						{
							this.m_tug.m_g.drawRect(this.getSXfromMX(num3), this.getPYfromMY(num2) - this.m_iBlockSize, this.m_iBlockSize, this.m_iBlockSize);
						}
						this.m_sqwCost += this.getLandValue_myx(num2, num3);
						if (s == -3)
						{
							this.setMapTyp(num2, num3, 1);
						}
					}
				}
				else if (this.getMapTyp(num2, num3) == 4)
				{
					if (this.m_sba[5] > 0)
					{
						this.m_sbaSelectRegion[num2 * this.m_swa[1] + num3] = 1;
					}
					else
					{
						this.m_tug.m_g.drawRect(this.getSXfromMX(num3), this.getPYfromMY(num2) - this.m_iBlockSize, this.m_iBlockSize, this.m_iBlockSize);
					}
					this.m_sqwCost += 20L;
				}
				if (num3 == v)
				{
					break;
				}
				num3 += this.getSign(v - x);
			}
			if (num2 == w)
			{
				break;
			}
			num2 += this.getSign(w - y);
		}
		return num;
	}
	
	/// <summary>
	/// Types 0, 4 and 8 cannot be bought. Off-map (-1) reads as buyable.
	/// </summary>
	public byte isBuyLand(int y, int x)
	{
		int mapTyp = this.getMapTyp(y, x);
		byte result;
		if (mapTyp == 0)
		{
			result = 0;
		}
		else if (mapTyp == 4)
		{
			result = 0;
		}
		else if (mapTyp == 8)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}
	
	/// <summary>
	/// True when any of the plugin bytes equals n.
	/// </summary>
	public byte isPlugin(int n)
	{
		for (int i = 0; i < this.Plugin.Length; i++)
		{
			if (this.Plugin[i] == n)
			{
				return 1;
			}
		}
		return 0;
	}
	
	public int getMaxCompose()
	{
		int result;
		if (this.isPlugin(4) != 0)
		{
			result = 99;
		}
		else
		{
			result = 8;
		}
		return result;
	}
	
	/// <summary>
	/// Draws the 2D map, or hands off to the 3D view. Cells are drawn bottom row first, skipping
	/// rows and columns off screen. Ground rails, signals, antennas and trains come before the
	/// raised ones so raised items cover them. Station names and the selected-rail highlight come
	/// last.
	/// </summary>
	public unsafe void putMap(Graphics g)
	{
		Train.renewRZYX();
		if (this.m_bTrainLock != 0)
		{
			this.setCursorTrain();
		}
		if (this.m_sba[5] > 0)
		{
			this.putMap3D();
			return;
		}
		this.m_tug.setColor(102);
		g.fillRect(0, 0, this.getWidth(), this.getHeight());
		if (this.m_bPutSketch == 1)
		{
			HDC__* hdcMem = Module1.CreateCompatibleDC(this.m_g.m_hDC);
			Module1.SelectObject(hdcMem, this.m_hBMP);
			// Stretches the part of the sketch bitmap under the view onto the canvas. Afterwards
			// only station and platform cells are painted over it.
			Module1.StretchBlt(this.m_g.m_hDC, 0, 0, this.getWidth(), this.getHeight(), hdcMem, this.getBXfromSX(0), this.getBYfromPY(0), this.getBWfromSW(this.getWidth()), this.getBHfromSH(this.getHeight()), 13369376u);
			Module1.DeleteDC(hdcMem);
		}
		for (int i = 0; i < this.m_swa[0]; i++)
		{
			int cursorY = this.getSYfromMY(i);
			if (cursorY <= -this.m_iBlockSize)
			{
				continue;
			}
			if (cursorY >= this.getHeight())
			{
				break;
			}
			int num = this.getHeight() - cursorY - 1;
			for (int j = 0; j < this.m_swa[1]; j++)
			{
				int cursorX = this.getSXfromMX(j);
				if (cursorX <= -this.m_iBlockSize)
				{
					continue;
				}
				if (cursorX >= this.getWidth())
				{
					break;
				}
				this.m_tug.setColor(12298820);
				int num2 = 0;
				if (this.m_iBlockSize > 6 && this.m_sba[11] == 1)
				{
					num2 = 1;
					g.drawLine(cursorX, num, cursorX + this.m_iBlockSize - 1, num);
					g.drawLine(cursorX, num, cursorX, num - this.m_iBlockSize + 1);
				}
				int mapTyp = this.getMapTyp(i, j);
				if (this.m_bPutSketch != 1 || mapTyp == 8 || mapTyp == 4)
				{
					int num3 = this.m_iBlockSize - num2;
					switch (mapTyp)
					{
					case 0:
						this.m_tug.setColor(14535782);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 1:
						this.m_tug.setColor(11180339);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 2:
						this.m_tug.setColor(6741299);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 3:
						this.m_tug.setColor(4495701);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 4:
						if (this.getMapIdx(i, j) != -1)
						{
							int num4 = Form.m_st[this.getMapIdx(i, j)];
							int num5;
							// Platform colour follows the smaller of its station's two counters.
							// Only the negative values that takeTrain writes after over-full
							// boarding change the colour.
							if (Station.m_PDH[num4] < Station.m_PDO[num4])
							{
								num5 = Station.m_PDH[num4];
							}
							else
							{
								num5 = Station.m_PDO[num4];
							}
							int num6 = num5;
							if (num6 >= 0)
							{
								this.m_tug.setColor(13421772);
							}
							else
							{
								this.m_tug.setColor(num6 * 513 + 16777088);
							}
						}
						else
						{
							if (this.m_bPutSketch == 1)
							{
								break;
							}
							this.m_tug.setColor(12630160);
						}
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 5:
					case 6:
					case 7:
						this.m_tug.setColor(11184810);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 8:
						this.m_tug.setColor(16777215);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					case 9:
					case 10:
					case 11:
					case 12:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
					{
						int num7 = 12303359 - (this.getMapTyp(i, j) - 9) * 1118464;
						this.m_tug.setColor(num7);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					}
					case 21:
					case 22:
					case 23:
					case 24:
					case 25:
					case 26:
					case 27:
					case 28:
					case 29:
					case 30:
					case 31:
					case 32:
					{
						int num8 = 16759739 - (this.getMapTyp(i, j) - 21) * 4369;
						this.m_tug.setColor(num8);
						g.fillRect(cursorX + 1, num - num3, num3, num3);
						break;
					}
					}
				}
			}
		}
		for (int k = 0; k < Rail.size(); k++)
		{
			if (Rail.isValid(k) != 0 && Rail.isElevated(k) == 0)
			{
				this.putRail2D(k, 16777215, Rail.isElevated(k));
			}
		}
		for (int l = 0; l < Rail.size(); l++)
		{
			if (Rail.isValid(l) != 0 && Rail.isElevated(l) == 0)
			{
				this.putSignal2D(l);
				this.putSignal2D(l ^ 16384);
			}
		}
		this.m_tug.setColor(16777164);
		int num9;
		if (2 > this.m_iBlockSize / 8)
		{
			num9 = 2;
		}
		else
		{
			num9 = this.m_iBlockSize / 8;
		}
		int num10 = num9;
		for (int m = 0; m < Antenna.size(); m++)
		{
			if (Antenna.isValid(m) != 0 && Antenna.isElevated(m) == 0)
			{
				int pyfromRY = this.getPYfromRY(Antenna.m_y[m]);
				int sxfromRX = this.getSXfromRX(Antenna.m_x[m]);
				if (pyfromRY >= 0 && pyfromRY < this.getHeight() && sxfromRX >= 0 && sxfromRX < this.getWidth())
				{
					g.fillRect(sxfromRX - num10 / 2, pyfromRY - num10 / 2, num10, num10);
				}
			}
		}
		for (int n = 0; n < Train.size(); n++)
		{
			if (Train.isArrange(n) != 0 && Train.isElevated(n) == 0)
			{
				this.putTrainRS(n);
			}
		}
		for (int num11 = 0; num11 < Rail.size(); num11++)
		{
			if (Rail.isValid(num11) != 0 && Rail.isElevated(num11) != 0)
			{
				this.putRail2D(num11, 16777215, Rail.isElevated(num11));
			}
		}
		for (int num12 = 0; num12 < Rail.size(); num12++)
		{
			if (Rail.isValid(num12) != 0 && Rail.isElevated(num12) != 0)
			{
				this.putSignal2D(num12);
				this.putSignal2D(num12 ^ 16384);
			}
		}
		this.m_tug.setColor(16777164);
		for (int num13 = 0; num13 < Antenna.size(); num13++)
		{
			if (Antenna.isValid(num13) != 0 && Antenna.isElevated(num13) != 0)
			{
				int pyfromRY2 = this.getPYfromRY(Antenna.m_y[num13]);
				int sxfromRX2 = this.getSXfromRX(Antenna.m_x[num13]);
				if (pyfromRY2 >= 0 && pyfromRY2 < this.getHeight() && sxfromRX2 >= 0 && sxfromRX2 < this.getWidth())
				{
					g.fillRect(sxfromRX2 - num10 / 2, pyfromRY2 - num10 / 2, num10, num10);
				}
			}
		}
		for (int num14 = 0; num14 < Train.size(); num14++)
		{
			if (Train.isArrange(num14) != 0 && Train.isElevated(num14) != 0)
			{
				this.putTrainRS(num14);
			}
		}
		if (this.m_sba[9] == 1)
		{
			this.m_tug.setFont(this.m_fontT);
			for (int num15 = 0; num15 < this.m_swa[0]; num15++)
			{
				int num16 = this.getSYfromMY(num15);
				if (num16 <= -this.m_iBlockSize)
				{
					continue;
				}
				if (num16 >= this.getHeight())
				{
					break;
				}
				int num17 = this.getHeight() - num16 - 1;
				for (int num18 = 0; num18 < this.m_swa[1]; num18++)
				{
					int sxfromMX = this.getSXfromMX(num18);
					if (sxfromMX <= -this.m_iBlockSize)
					{
						continue;
					}
					if (sxfromMX >= this.getWidth())
					{
						break;
					}
					int num19 = 0;
					if (this.m_iBlockSize > 6)
					{
						num19 = 1;
					}
					int num20 = this.m_iBlockSize - num19;
					int num21 = Station.searchIndex_myx(num15, num18);
					if (num21 >= 0)
					{
						this.m_tug.drawStringBox(this.getStationName(num15, num18), sxfromMX, num17 - num20, 65535, 65535, 13141, 31321855);
					}
				}
			}
			this.m_tug.setFont(this.getDJFont());
		}
		// m_iaRailList is in groups of five with the rail index first.
		for (int num22 = 0; this.m_iaRailList != null && num22 < this.m_iaRailList.Length; num22 += 5)
		{
			int num23 = this.m_iaRailList[num22];
			this.putRail2D(num23, 255, Rail.isElevated(num23));
		}
	}
	
	/// <summary>
	/// Camera offset on a circle of radius 6928 at angle m_swa[3].
	/// </summary>
	public float get3DPosY()
	{
		return (float)((double)FastMath.sin(this.m_swa[3]) * 6928.0);
	}
	
	public float get3DPosX()
	{
		return (float)((double)FastMath.cos(this.m_swa[3]) * 6928.0);
	}
	
	public float get3DVY()
	{
		return FastMath.sin(this.m_swa[3]);
	}
	
	public float get3DVX()
	{
		return FastMath.cos(this.m_swa[3]);
	}
	
	public unsafe void putMsg(sbyte* s, int t)
	{
		this.putMsg(new J_String(s), t);
	}
	
	/// <summary>
	/// Shows s in the message window. m_iMsgWait is the time it stays, and the cursor handlers
	/// clear it on movement.
	/// </summary>
	public void putMsg(J_String s, int t)
	{
		TUWnd.setString(this.m_iWndMsg, 0, new J_String(s));
		this.m_iMsgWait = t;
	}
	
	public void putPlan()
	{
		this.extendRail(0);
	}
	
	/// <summary>
	/// The 144 slots are drawn as two rows of 72. A span crossing slot 72 is split: 70–75 becomes
	/// 70–71 on the first row and 0–3 on the second.
	/// </summary>
	public void putDiaData_plan(int y, int x, int f, int t)
	{
		if (f < 72 && t >= 72)
		{
			this.putDiaData_plan_main(y, x, f, 71);
			this.putDiaData_plan_main(y, x, 72, t);
			return;
		}
		this.putDiaData_plan_main(y, x, f, t);
	}
	
	public void putDiaData_plan_main(int y, int x, int f, int t)
	{
		if (f >= 72)
		{
			f -= 72;
			t -= 72;
			y += this.m_iDiaSizeY * 10;
		}
		this.m_tug.m_g.fillRect(x + f * this.m_iDiaSizeX + 1, y + 1, this.m_iDiaSizeX * (t - f + 1) - 2, this.m_iDiaSizeY * 3 - 2);
	}
	
	/// <summary>
	/// Draws both rows' top and bottom lines and a vertical tick every 3 slots, doubled every 12
	/// slots.
	/// </summary>
	public void putDiaGraduation()
	{
		int num = TUWnd.m_iaX[this.m_iWndDiaM] + this.m_iDiaSizeX * 3;
		this.m_tug.setColor(16777215);
		for (int i = 0; i < 2; i++)
		{
			int num2 = TUWnd.m_iaY[this.m_iWndDiaM] + this.getFontSize() + this.m_iDiaSizeY + this.m_iDiaSizeY * i * 10;
			for (int j = 0; j <= this.m_iDiaSizeY * 4; j += this.m_iDiaSizeY * 4)
			{
				this.m_tug.m_g.drawLine(num, num2 + j, num + this.m_iDiaSizeX * 72, num2 + j);
			}
			int k = 0;
			while (k <= this.m_iDiaSizeX * 72)
			{
				this.m_tug.m_g.drawLine(num + k, num2, num + k, num2 + this.m_iDiaSizeY * 4);
				if (k % (this.m_iDiaSizeX * 3 * 4) == 0)
				{
					this.m_tug.m_g.drawLine(num + k + 1, num2, num + k + 1, num2 + this.m_iDiaSizeY * 4);
				}
				k += this.m_iDiaSizeX * 3;
			}
		}
	}
	
	/// <summary>
	/// Places the 14 labels (two rows of 7) every 12 slots, nudging the first five on the first row
	/// by a quarter of the small font height, and draws them in the small font.
	/// </summary>
	public void putDiaMain()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				int num = this.m_iDiaSizeX * i * 12 + 3;
				if (j == 0 && i < 5)
				{
					num += this.m_fontS.getHeight() / 4;
				}
				TUWnd.setTextX(this.m_iWndDiaM, j * 7 + i, num);
			}
		}
		this.m_tug.setFont(this.m_fontS);
		TUWnd2.put(this.m_iWndDiaM);
		this.m_tug.setFont(this.getDJFont());
		this.putDiaGraduation();
	}
	
	/// <summary>
	/// Bunki keeps 18 bytes (144 bits) per junction, one bit per slot.
	/// </summary>
	public void putPointDia()
	{
		this.putDiaMain();
		this.putDiaData(this.toASBFromABit(Bunki.m_sbaDia, this.searchPointIndex() * 18, 18), 0);
		if (this.m_bPointCmd != 0)
		{
			TUWnd2.put(this.m_iWndPointCmd);
		}
	}
	
	/// <summary>
	/// Form.m_DD holds 144 slot entries per form, starting at m_iIdx·144.
	/// </summary>
	public void putFormDia()
	{
		this.putDiaMain();
		this.putDiaData(Form.m_DD, this.m_iIdx * 144);
		this.putStationState(this.m_iWndStationNameS);
		this.putFormState(this.m_iWndFormState);
		if (this.m_bFormCmd != 0)
		{
			TUWnd2.put(this.m_iWndFormCmd);
			TUWnd2.put(this.m_iWndStationNameS);
			TUWnd2.put(this.m_iWndFormState);
		}
	}
	
	public void putStation()
	{
		int stationIndex = this.searchStationIndex();
		this.putStationState(this.m_iWndStationName);
		TUWnd2.put(this.m_iWndStationName);
		TUWnd2.put(this.m_iWndStationState);
		TUWnd2.put(this.m_iWndStationCmd);
	}
	
	public byte isScreen(int y, int x)
	{
		byte result;
		if (y < 0)
		{
			result = 0;
		}
		else if (y >= this.getHeight())
		{
			result = 0;
		}
		else if (x < 0)
		{
			result = 0;
		}
		else if (x >= this.getWidth())
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}
	
	/// <summary>
	/// 2D draws at once. In 3D the endpoints are stored with a flag so the 3D pass draws the
	/// preview.
	/// </summary>
	public void putRail(int fy, int fx, int ty, int tx, int c, byte el)
	{
		if (this.m_sba[5] == 0)
		{
			this.putRail2D(fy, fx, ty, tx, c, el);
			return;
		}
		this.m_bPutRail3D = 1;
		this.m_iPutRailFY = fy;
		this.m_iPutRailFX = fx;
		this.m_iPutRailTY = ty;
		this.m_iPutRailTX = tx;
	}
	
	/// <summary>
	/// With m_sba[12] set and the rail's block held by a train, a thinner line in that train's
	/// colour is laid over the rail.
	/// </summary>
	public void putRail2D(int rn, int c, byte el)
	{
		this.putRail2D(Rail.m_iFY[rn], Rail.m_iFX[rn], Rail.m_iTY[rn], Rail.m_iTX[rn], c, el);
		if (this.m_sba[12] == 0)
		{
			return;
		}
		int ti = Heisoku.m_ti[Rail.m_iHS[rn]];
		if (ti < 0)
		{
			return;
		}
		this.m_tug.setColor(Train.m_Clr[ti]);
		int num;
		if (2 > this.m_iBlockSize * 3 / 10)
		{
			num = 2;
		}
		else
		{
			num = this.m_iBlockSize * 3 / 10;
		}
		this.m_tug.drawLineD(this.getSXfromRX(Rail.m_iFX[rn]), this.getPYfromRY(Rail.m_iFY[rn]), this.getSXfromRX(Rail.m_iTX[rn]), this.getPYfromRY(Rail.m_iTY[rn]), num);
	}
	
	/// <summary>
	/// Converts the endpoints to pixels and draws up to three layered lines: a wide one for raised
	/// rail, then the rail colour at 3/5 of a block, then a dark core at 2/5, each with a minimum
	/// width.
	/// </summary>
	public void putRail2D(int fy, int fx, int ty, int tx, int c, byte el)
	{
		fy = this.getPYfromRY(fy);
		fx = this.getSXfromRX(fx);
		ty = this.getPYfromRY(ty);
		tx = this.getSXfromRX(tx);
		if (this.isScreen(fy, fx) == 0)
		{
			this.isScreen(ty, tx);
		}
		if (el != 0)
		{
			this.m_tug.setColor(11158562);
			int num;
			if (6 > this.m_iBlockSize * 2 / 3)
			{
				num = 6;
			}
			else
			{
				num = this.m_iBlockSize * 2 / 3;
			}
			this.m_tug.drawLineD(fx, fy, tx, ty, num);
		}
		this.m_tug.setColor(c);
		int num2;
		if (4 > this.m_iBlockSize * 3 / 5)
		{
			num2 = 4;
		}
		else
		{
			num2 = this.m_iBlockSize * 3 / 5;
		}
		this.m_tug.drawLineD(fx, fy, tx, ty, num2);
		this.m_tug.setColor(0);
		int num3;
		if (3 > this.m_iBlockSize * 2 / 5)
		{
			num3 = 3;
		}
		else
		{
			num3 = this.m_iBlockSize * 2 / 5;
		}
		this.m_tug.drawLineD(fx, fy, tx, ty, num3);
	}
	
	/// <summary>
	/// Places the signal an eighth of a block along the rail from its start and a fifth of a block
	/// to the side. Screen y runs down, so the angle is mirrored. States 0 and 5 set their own
	/// colours, and any other state reuses the last colour set.
	/// </summary>
	public void putSignal2D(int rn)
	{
		int num = Rail.getSignal(rn);
		if (num == -1)
		{
			return;
		}
		int[] array = Rail.getStartRYX(rn);
		int num2 = 360 - Rail.getAngle(rn);
		array[0] = this.getPYfromRY(array[0]) + (int)((double)FastMath.sin(num2) * (double)((float)this.m_iBlockSize) / 8.0);
		array[1] = this.getSXfromRX(array[1]) + (int)((double)FastMath.cos(num2) * (double)((float)this.m_iBlockSize) / 8.0);
		num2 = (num2 + 270) % 360;
		array[0] += (int)((double)FastMath.sin(num2) * (double)((float)this.m_iBlockSize) / 5.0);
		array[1] += (int)((double)FastMath.cos(num2) * (double)((float)this.m_iBlockSize) / 5.0);
		sbyte st = Signal.m_st[num];
		if (st != 0)
		{
			if (st == 5)
			{
				this.m_tug.setColor(65280);
			}
		}
		else
		{
			this.m_tug.setColor(16711680);
		}
		int num3;
		if (1 > this.m_iBlockSize / 6)
		{
			num3 = 1;
		}
		else
		{
			num3 = this.m_iBlockSize / 6;
		}
		this.m_tug.m_g.fillRect(array[1] - this.m_iBlockSize / 10, array[0] - this.m_iBlockSize / 10, num3, num3);
	}
	
	public void putRail3D(int fy, int fx, int ty, int tx, int c)
	{
	}
	
	/// <summary>
	/// Sum of the four asset counters: trains, platforms and stations, land, and rails.
	/// </summary>
	public int getAssets()
	{
		return (int)(this.m_la[3] + this.m_la[4] + this.m_la[5] + this.m_la[6]);
	}
	
	/// <summary>
	/// Centres the view and both cursors on the followed train's head. The fine cursor is ×1000 of
	/// rail units, and cells are fine/100000.
	/// </summary>
	public void setCursorTrain()
	{
		this.m_sdwa[15] = Train.getRCY(this.m_iTrainIdx, 0);
		this.m_sdwa[16] = Train.getRCX(this.m_iTrainIdx, 0);
		this.m_sdwa[13] = this.m_sdwa[15];
		this.m_sdwa[14] = this.m_sdwa[16];
		this.m_la[11] = this.m_sdwa[15] * 1000;
		this.m_la[12] = this.m_sdwa[16] * 1000;
		this.m_swa[4] = (short)(this.m_la[11] / 100L / 100L / 10L);
		this.m_swa[5] = (short)(this.m_la[12] / 100L / 100L / 10L);
	}
	
	/// <summary>
	/// Rebuilds cell indices after loading. Buildings are written first and their block counters
	/// re-added. Platform cells are then reset to -1 before each platform's form index is written
	/// along its rail, and station cells are written last.
	/// </summary>
	public void setMapIdxAll()
	{
		for (int i = 0; i < Building.size(); i++)
		{
			if (Building.isValid(i) != 0)
			{
				this.setMapIdx(Building.m_my[i], Building.m_mx[i], i);
				this.addBlockP(Building.m_my[i] / 5, Building.m_mx[i] / 5, Building.m_type[i]);
			}
		}
		for (int j = 0; j < this.m_swa[0]; j++)
		{
			for (int k = 0; k < this.m_swa[1]; k++)
			{
				if (this.getMapTyp(j, k) == 4)
				{
					this.setMapIdx(j, k, -1);
				}
			}
		}
		for (int l = 0; l < FoBuild.size(); l++)
		{
			if (FoBuild.isValid(l) != 0)
			{
				this.setMapIdx(Sub.getUseMeshRail(FoBuild.m_fy[l], FoBuild.m_fx[l], FoBuild.m_ty[l], FoBuild.m_tx[l]), FoBuild.m_fo[l]);
			}
		}
		for (int m = 0; m < StBuild.size(); m++)
		{
			if (StBuild.isValid(m) != 0)
			{
				this.setMapIdx(StBuild.m_my[m], StBuild.m_mx[m], m);
			}
		}
	}
	
	/// <summary>
	/// Reads bytes up to a zero or 4096 bytes and returns the count before the terminator. A read
	/// failure ends the loop and returns what was counted.
	/// </summary>
	public int readDIS(DataInputStream dis, J_String s)
	{
		sbyte[] array = new sbyte[1024 * 4];
		int i = 0;
		try
		{
			for (; i < array.Length; i++)
			{
				array[i] = dis.readByte();
				if (array[i] == 0)
				{
					break;
				}
			}
			s = new J_String(array, 0, i);
		}
		catch (Exception)
		{
		}
		return i;
	}
	
	/// <summary>
	/// Fills v in place. A failure stops silently and leaves the rest of v unchanged.
	/// </summary>
	public void readDIS(DataInputStream dis, long[] v)
	{
		try
		{
			for (int i = 0; i < v.Length; i++)
			{
				v[i] = dis.readLong();
			}
		}
		catch (Exception)
		{
		}
	}
	
	public void readDIS(DataInputStream dis, int[] v)
	{
		try
		{
			for (int i = 0; i < v.Length; i++)
			{
				v[i] = dis.readInt();
			}
		}
		catch (Exception)
		{
		}
	}
	
	public void readDIS(DataInputStream dis, short[] v)
	{
		try
		{
			for (int i = 0; i < v.Length; i++)
			{
				v[i] = dis.readShort();
			}
		}
		catch (Exception)
		{
		}
	}
	
	public void readDIS(DataInputStream dis, sbyte[] v)
	{
		try
		{
			dis.read(v);
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// The prefix is a byte count, matching writeDOSAry: 40 for longs means 5 elements. The array
	/// is replaced only when its length differs, so callers must use the returned array.
	/// </summary>
	public long[] readDISAry(DataInputStream dis, long[] v)
	{
		int num = dis.readInt();
		if (num / 8 != v.Length)
		{
			v = new long[num / 8];
		}
		this.readDIS(dis, v);
		return v;
	}
	
	public int[] readDISAry(DataInputStream dis, int[] v)
	{
		int num = dis.readInt();
		if (num / 4 != v.Length)
		{
			v = new int[num / 4];
		}
		this.readDIS(dis, v);
		return v;
	}
	
	public short[] readDISAry(DataInputStream dis, short[] v)
	{
		int num = dis.readInt();
		if (num / 2 != v.Length)
		{
			v = new short[num / 2];
		}
		this.readDIS(dis, v);
		return v;
	}
	
	public sbyte[] readDISAry(DataInputStream dis, sbyte[] v)
	{
		int num = dis.readInt();
		if (num != v.Length)
		{
			v = new sbyte[num];
		}
		this.readDIS(dis, v);
		return v;
	}
	
	/// <summary>
	/// Removes the platform and junctions at the cell, then lifts trains off the listed rails and
	/// erases each rail. Each crossed cell gets its platform index refreshed, and a cell left
	/// without rails goes back to owned land (type 0). be picks the rail range the emptiness check
	/// uses.
	/// </summary>
	public void removeRail(byte be, int my, int mx)
	{
		this.removeFoBuild(my, mx);
		Bunki.removeM(my, mx, be);
		byte re;
		int rt;
		if (be != 0)
		{
			re = 1;
			rt = 32767;
		}
		else
		{
			re = 0;
			rt = 0;
		}
		Train.setNonPlacement_Rail(this.m_iaRailList);
		for (int i = 0; i < this.m_iaRailList.Length; i += 5)
		{
			int num = this.m_iaRailList[i];
			if (Rail.isValid(num) != 0)
			{
				int fy = Rail.m_iFY[num];
				int fx = Rail.m_iFX[num];
				int ty = Rail.m_iTY[num];
				int tx = Rail.m_iTX[num];
				Rail.erase(num);
				int[] useMeshRail = Sub.getUseMeshRail(fy, fx, ty, tx);
				for (int j = 0; j < useMeshRail.Length; j += 2)
				{
					this.removeFoBuild_setIdx_main(useMeshRail[j], useMeshRail[j + 1]);
					int[] allM_main = Rail.getAllM_main(useMeshRail[j], useMeshRail[j + 1], re, rt);
					if (allM_main.Length == 0)
					{
						this.setMapTyp(useMeshRail[j], useMeshRail[j + 1], 0);
					}
				}
			}
		}
		this.addFund(-20L);
	}
	
	/// <summary>
	/// re set removes rails in every platform cell of the rectangle from the start cell to the
	/// cursor. Otherwise only the cursor cell is cleared.
	/// </summary>
	public void removeRail(byte be, byte re)
	{
		if (re != 0)
		{
			int i = this.m_iFY;
			while (true)
			{
				int j = this.m_iFX;
				while (true)
				{
					if (this.getMapTyp(i, j) == 4)
					{
						this.removeRail(be, i, j);
					}
					if (j == this.m_swa[5])
					{
						break;
					}
					j += this.getSign(this.m_swa[5] - this.m_iFX);
				}
				if (i == this.m_swa[4])
				{
					break;
				}
				i += this.getSign(this.m_swa[4] - this.m_iFY);
			}
		}
		else
		{
			this.removeRail(be, this.m_swa[4], this.m_swa[5]);
		}
		this.saveAuto();
	}
	
	/// <summary>
	/// Removes the platform between the start point and the cursor. Indices are refreshed in a
	/// square around each end whose half-size is the larger axis distance plus one, and each
	/// refresh charges 1000.
	/// </summary>
	public void removeFoBuild()
	{
		Heisoku.removeFoBuild(this.m_iFZ, this.m_iFY, this.m_iFX, this.m_sdwa[12], this.m_sdwa[13], this.m_sdwa[14]);
		int num = this.m_iFY / 100;
		int num2 = this.m_iFX / 100;
		int num3 = this.m_sdwa[13] / 100;
		int num4 = this.m_sdwa[14] / 100;
		int num5;
		if (this.abs(num - num3) > this.abs(num2 - num4))
		{
			num5 = this.abs(num - num3);
		}
		else
		{
			num5 = this.abs(num2 - num4);
		}
		int s = num5 + 1;
		this.removeFoBuild_setIdx(num, num2, s);
		this.removeFoBuild_setIdx(num3, num4, s);
	}
	
	public void removeFoBuild(int my, int mx)
	{
		int[] allM = Rail.getAllM(my, mx, 0, 32767);
		byte b = 0;
		for (int i = 0; i < allM.Length; i++)
		{
			b |= Heisoku.removeFoBuild_rail(allM[i]);
		}
		if (b != 0)
		{
			this.removeFoBuild_setIdx(my, mx, 1);
		}
	}
	
	/// <summary>
	/// Covers rows my-s through my+s-1 and the same for columns, clamped to the map, and charges
	/// 1000.
	/// </summary>
	public void removeFoBuild_setIdx(int my, int mx, int s)
	{
		int num;
		if (0 > my - s)
		{
			num = 0;
		}
		else
		{
			num = my - s;
		}
		for (int i = num; i < ((my + s < this.m_swa[0]) ? (my + s) : this.m_swa[0]); i++)
		{
			int num2;
			if (0 > mx - s)
			{
				num2 = 0;
			}
			else
			{
				num2 = mx - s;
			}
			for (int j = num2; j < ((mx + s < this.m_swa[1]) ? (mx + s) : this.m_swa[1]); j++)
			{
				this.removeFoBuild_setIdx_main(i, j);
			}
		}
		this.addFund(-1000L);
	}
	
	/// <summary>
	/// Platform cells keep the form index of the first platform still covering them, or -1 when
	/// none remains.
	/// </summary>
	public void removeFoBuild_setIdx_main(int my, int mx)
	{
		if (this.getMapTyp(my, mx) != 4)
		{
			return;
		}
		int[] allM_main = FoBuild.getAllM_main(my, mx, 0, 32767);
		if (allM_main.Length == 0)
		{
			this.setMapIdx(my, mx, -1);
			return;
		}
		this.setMapIdx(my, mx, FoBuild.m_fo[allM_main[0]]);
	}
	
	public void removeStBuild()
	{
		Station.removeStBuild(this.m_swa[4], this.m_swa[5]);
		this.setMapTyp(this.m_swa[4], this.m_swa[5], 0);
		this.addFund(-1000L);
	}
	
	/// <summary>
	/// Every hour block usage is restored. After the first hour of the day, one random cell is
	/// tested. An H-range building whose block has the more negative H count is demolished, and
	/// likewise for the O range. Each demolition leaves type 1 and lowers the block value by 2.
	/// </summary>
	public void renewPassenger(int nt)
	{
		Block.restore();
		if (nt != 0)
		{
			return;
		}
		int my = this.RND_get(this.m_swa[0]);
		int num = this.RND_get(this.m_swa[1]);
		int num2 = my / 5;
		int num3 = num / 5;
		int hIn = Block.getHIn(num2, num3);
		int oIn = Block.getOIn(num2, num3);
		if (hIn < 0 && (oIn < 0 || hIn < oIn))
		{
			int mapTyp = this.getMapTyp(my, num);
			if (mapTyp >= 9 && mapTyp <= 20)
			{
				this.setMapTyp(my, num, 1);
				this.addMapVal_myx(my, num, -2);
			}
		}
		if (oIn < 0 && (hIn < 0 || oIn < hIn))
		{
			int mapTyp2 = this.getMapTyp(my, num);
			if (mapTyp2 >= 21 && mapTyp2 <= 32)
			{
				this.setMapTyp(my, num, 1);
				this.addMapVal_myx(my, num, -2);
			}
		}
	}
	
	/// <summary>
	/// Saves only when autosave (m_sba[6]) is on and the clock has moved since the last save.
	/// </summary>
	public byte saveAuto()
	{
		if (this.m_sba[6] == 0)
		{
			return 0;
		}
		if (this.m_lSaveDT == this.m_la[0])
		{
			return 0;
		}
		this.saveGame(2, 0);
		return 1;
	}
	
	/// <summary>
	/// Connects, reads at most 1024 bytes once into a buffer that is then dropped, and closes the
	/// stream and connection even when a step throws.
	/// </summary>
	public void saveGameNet_read_close(HttpConnection hc)
	{
		InputStream inputStream = null;
		try
		{
			hc.connect();
			sbyte[] buffer = new sbyte[1024];
			inputStream = hc.openInputStream();
			int length = inputStream.read(buffer);
		}
		finally
		{
			if (inputStream != null)
			{
				inputStream.close();
			}
			hc.close();
		}
	}
	
	/// <summary>
	/// Reads the name and then each array that is non-null in mtp, in the order SPWrite writes
	/// them. Returns name length + 1 for the terminator + mtp.size() + 4.
	/// </summary>
	public int SPRead(DataInputStream dis, MTP mtp)
	{
		J_String j_String = null;
		int num = this.readDIS(dis, j_String) + 1;
		if (mtp.sb != null)
		{
			mtp.sb = this.readDISAry(dis, mtp.sb);
		}
		if (mtp.sw != null)
		{
			mtp.sw = this.readDISAry(dis, mtp.sw);
		}
		if (mtp.sdw != null)
		{
			mtp.sdw = this.readDISAry(dis, mtp.sdw);
		}
		if (mtp.sqw != null)
		{
			mtp.sqw = this.readDISAry(dis, mtp.sqw);
		}
		return num + mtp.size() + 4;
	}
	
	/// <summary>
	/// Writes the zero-terminated name and then each non-null array with its byte-length prefix.
	/// Errors are swallowed, so output may stop part-way.
	/// </summary>
	public void SPWrite(DataOutputStream dos, MTP mtp)
	{
		try
		{
			this.writeDOS(dos, mtp.m_sName);
			if (mtp.sb != null)
			{
				this.writeDOSAry(dos, mtp.sb);
			}
			if (mtp.sw != null)
			{
				this.writeDOSAry(dos, mtp.sw);
			}
			if (mtp.sdw != null)
			{
				this.writeDOSAry(dos, mtp.sdw);
			}
			if (mtp.sqw != null)
			{
				this.writeDOSAry(dos, mtp.sqw);
			}
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// Installs loaded arrays by reference in fixed slots 0–85. Each slot index is bound to one
	/// field, so this order is the save layout.
	/// </summary>
	public void setSaveAry(MTP[] mtpa)
	{
		this.m_sba = mtpa[0].sb;
		this.m_swa = mtpa[1].sw;
		this.m_sdwa = mtpa[2].sdw;
		this.m_la = mtpa[3].sqw;
		this.m_sbaMapTyp = mtpa[4].sb;
		Block.m_sw = mtpa[5].sw;
		this.BuyTrainClr = mtpa[6].sdw;
		Bunki.m_sbaDia = mtpa[7].sb;
		Bunki.m_z = mtpa[8].sw;
		Bunki.m_y = mtpa[9].sdw;
		Bunki.m_x = mtpa[10].sdw;
		Bunki.m_my = mtpa[11].sw;
		Bunki.m_mx = mtpa[12].sw;
		Station.m_y = mtpa[13].sw;
		Station.m_x = mtpa[14].sw;
		Station.m_PDH = mtpa[15].sdw;
		Station.m_PDO = mtpa[16].sdw;
		Station.m_PLM = mtpa[17].sdw;
		Station.m_PTM = mtpa[18].sdw;
		Station.m_sName = mtpa[19].sb;
		Train.m_n = mtpa[20].sw;
		Train.m_rc = mtpa[21].sb;
		Train.m_rs = mtpa[22].sw;
		Train.m_re = mtpa[23].sw;
		Train.m_NF = mtpa[24].sw;
		Train.m_NP = mtpa[25].sqw;
		Train.m_aSS = mtpa[26].sw;
		Train.m_aPaH = mtpa[27].sw;
		Train.m_aPaO = mtpa[28].sw;
		Train.m_aMS = mtpa[29].sqw;
		Train.m_SP = mtpa[30].sdw;
		Train.m_Typ = mtpa[31].sb;
		Train.m_Clr = mtpa[32].sdw;
		Train.m_IncomeD = mtpa[33].sqw;
		Train.m_IncomeM = mtpa[34].sqw;
		Train.m_IncomeY = mtpa[35].sqw;
		Train_rs.m_ac = mtpa[36].sw;
		Train_rs.m_ari = mtpa[37].sw;
		Train_rs.m_arp = mtpa[38].sqw;
		Train_rs.m_gym = mtpa[39].sw;
		Train_rs.m_az = mtpa[40].sdw;
		Train_rs.m_ay = mtpa[41].sdw;
		Train_rs.m_ax = mtpa[42].sdw;
		Rail.m_iFZ = mtpa[43].sw;
		Rail.m_iFY = mtpa[44].sdw;
		Rail.m_iFX = mtpa[45].sdw;
		Rail.m_iTZ = mtpa[46].sw;
		Rail.m_iTY = mtpa[47].sdw;
		Rail.m_iTX = mtpa[48].sdw;
		Rail.m_iHS = mtpa[49].sw;
		Rail.m_iSS = mtpa[50].sw;
		Rail.m_iSE = mtpa[51].sw;
		Form.m_st = mtpa[52].sw;
		Form.m_ari = mtpa[53].sw;
		Form.m_arp = mtpa[54].sqw;
		Form.m_DD = mtpa[55].sb;
		FoBuild.m_fo = mtpa[56].sw;
		FoBuild.m_ri = mtpa[57].sw;
		FoBuild.m_fz = mtpa[58].sw;
		FoBuild.m_fy = mtpa[59].sdw;
		FoBuild.m_fx = mtpa[60].sdw;
		FoBuild.m_tz = mtpa[61].sw;
		FoBuild.m_ty = mtpa[62].sdw;
		FoBuild.m_tx = mtpa[63].sdw;
		FoBuild.m_gym = mtpa[64].sw;
		StBuild.m_st = mtpa[65].sw;
		StBuild.m_my = mtpa[66].sw;
		StBuild.m_mx = mtpa[67].sw;
		StBuild.m_gym = mtpa[68].sw;
		Building.m_type = mtpa[69].sb;
		Building.m_my = mtpa[70].sw;
		Building.m_mx = mtpa[71].sw;
		Building.m_id = mtpa[72].sdw;
		Heisoku.m_ti = mtpa[73].sw;
		Heisoku.m_si0 = mtpa[74].sw;
		Heisoku.m_si1 = mtpa[75].sw;
		Antenna.m_t = mtpa[76].sb;
		Antenna.m_z = mtpa[77].sw;
		Antenna.m_y = mtpa[78].sdw;
		Antenna.m_x = mtpa[79].sdw;
		Signal.m_st = mtpa[80].sb;
		Road.m_sb = mtpa[81].sw;
		Road.m_my = mtpa[82].sw;
		Road.m_mx = mtpa[83].sw;
		Road.m_vy = mtpa[84].sb;
		Road.m_vx = mtpa[85].sb;
	}
	
	/// <summary>
	/// Boards passengers at departure into the train's next free slot. The free room is counted in
	/// eighths. Blocks on rings around the origin station are taken in turn for the O and H kinds,
	/// and whichever would overfill gets only the remaining room. A break ends the current ring
	/// only, and later rings find no room left. Counts are stored back in whole passengers.
	/// </summary>
	public void takeTrain(int n)
	{
		int num = Train.searchTakeIndex(n);
		if (num == -1)
		{
			return;
		}
		// Capacity 100 with 60 aboard gives 40 << 3 = 320 eighths, so at most 40 passengers.
		int num3 = Train.getCapacity(n) - Train.getTakeP(n) << 3;
		num += n * 16;
		int num4 = Train.searchStIndex(n);
		if (num4 < 0)
		{
			return;
		}
		int num5 = Form.m_st[num4];
		int y = Station.m_y[num5] / 5;
		int x = Station.m_x[num5] / 5;
		Train.m_aSS[num] = (sbyte)num5;
		Train.m_aMS[num] = this.m_la[0];
		int num6 = 0;
		int num7 = 0;
		for (int i = 0; i < 9 - this.m_sba[16]; i++)
		{
			for (int j = -i; j <= i; j++)
			{
				int num8 = this.abs(j) - i;
				int num9 = this.takeTrain_main(y + j, x + num8, i, 0);
				int num10 = num3 - num6 - num7;
				if (num10 < num9)
				{
					num7 += num10;
					break;
				}
				num7 += num9;
				num9 = this.takeTrain_main(y + j, x + num8, i, 1);
				num10 = num3 - num6 - num7;
				if (num10 < num9)
				{
					num6 += num10;
					break;
				}
				num6 += num9;
				if (num8 == 0)
				{
					continue;
				}
				num9 = this.takeTrain_main(y + j, x - num8, i, 0);
				num10 = num3 - num6 - num7;
				if (num10 < num9)
				{
					num7 += num10;
					break;
				}
				num7 += num9;
				num9 = this.takeTrain_main(y + j, x - num8, i, 1);
				num10 = num3 - num6 - num7;
				if (num10 < num9)
				{
					num6 += num10;
					break;
				}
				num6 += num9;
			}
		}
		Train.m_aPaH[num] = (short)(num7 >> 3);
		Train.m_aPaO[num] = (short)(num6 >> 3);
		int takeRate = Train.getTakeRate(n);
		// Over 130% load, both station counters are set to 130 minus the rate. The negative value
		// marks the station crowded for putMap and blocks growth in develop.
		if (takeRate > 130)
		{
			Station.m_PDH[num5] = 130 - takeRate;
			Station.m_PDO[num5] = 130 - takeRate;
		}
	}
	
	/// <summary>
	/// Terminates the string with a zero byte, as readDIS expects.
	/// </summary>
	public void writeDOS(DataOutputStream dos, J_String s)
	{
		this.writeDOS(dos, s.getBytes());
		dos.writeByte(0);
	}
	
	public void writeDOS(DataOutputStream dos, long[] dt)
	{
		for (int i = 0; i < dt.Length; i++)
		{
			dos.writeLong(dt[i]);
		}
	}
	
	public void writeDOS(DataOutputStream dos, int[] dt)
	{
		for (int i = 0; i < dt.Length; i++)
		{
			dos.writeInt(dt[i]);
		}
	}
	
	public void writeDOS(DataOutputStream dos, short[] dt)
	{
		for (int i = 0; i < dt.Length; i++)
		{
			dos.writeShort(dt[i]);
		}
	}
	
	public void writeDOS(DataOutputStream dos, sbyte[] dt)
	{
		dos.write(dt, 0, dt.Length);
	}
	
	/// <summary>
	/// Each array is preceded by its size in bytes, not elements, which readDISAry divides back.
	/// </summary>
	public void writeDOSAry(DataOutputStream dos, long[] dt)
	{
		dos.writeInt(dt.Length * 8);
		this.writeDOS(dos, dt);
	}
	
	public void writeDOSAry(DataOutputStream dos, int[] dt)
	{
		dos.writeInt(dt.Length * 4);
		this.writeDOS(dos, dt);
	}
	
	public void writeDOSAry(DataOutputStream dos, short[] dt)
	{
		dos.writeInt(dt.Length * 2);
		this.writeDOS(dos, dt);
	}
	
	public void writeDOSAry(DataOutputStream dos, sbyte[] dt)
	{
		dos.writeInt(dt.Length);
		this.writeDOS(dos, dt);
	}
	
	public int searchPointIndex()
	{
		return Bunki.searchIndex(this.m_sdwa[13] / 100, this.m_sdwa[14] / 100);
	}
	
	public int searchPointIndexR(int[] yx)
	{
		return Bunki.searchIndex(this.getMYfromRY(yx[0]), this.getMXfromRX(yx[1]));
	}
	
	public int[] searchFormIndex(int y, int x)
	{
		return Form.searchIndex(y, x);
	}
	
	/// <summary>
	/// The first indexed platform cell among the (y, x) pairs, or -1.
	/// </summary>
	public int searchFormIndex(int[] myx)
	{
		for (int i = 0; i < myx.Length; i += 2)
		{
			if (this.getMapTyp(myx[i], myx[i + 1]) == 4)
			{
				int mapIdx = this.getMapIdx(myx[i], myx[i + 1]);
				if (mapIdx >= 0)
				{
					return mapIdx;
				}
			}
		}
		return -1;
	}
	
	public int searchFormIndex()
	{
		return this.searchFormIndex(Sub.RtoM(this.m_sdwa[13], this.m_sdwa[14]));
	}
	
	/// <summary>
	/// The first station cell among the pairs. Its stored index is returned as is.
	/// </summary>
	public int searchStBuildIndex(int[] myx)
	{
		for (int i = 0; i < myx.Length; i += 2)
		{
			if (this.getMapTyp(myx[i], myx[i + 1]) == 8)
			{
				return this.getMapIdx(myx[i], myx[i + 1]);
			}
		}
		return -1;
	}
	
	/// <summary>
	/// A station building takes priority over a platform in the same candidate cells.
	/// </summary>
	public int searchStationIndex(int[] myx)
	{
		int num = this.searchStBuildIndex(myx);
		int result;
		if (num >= 0)
		{
			result = StBuild.m_st[num];
		}
		else
		{
			num = this.searchFormIndex(myx);
			if (num >= 0)
			{
				result = Form.m_st[num];
			}
			else
			{
				result = -1;
			}
		}
		return result;
	}
	
	public int searchStationIndex(int y, int x)
	{
		return this.searchStationIndex(Sub.RtoM(y, x));
	}
	
	public int searchStationIndex()
	{
		return this.searchStationIndex(this.m_sdwa[13], this.m_sdwa[14]);
	}
	
	/// <summary>
	/// Spending (negative l) adds |l| to the three expense counters, and anything else to the three
	/// income counters. The fund always moves by l: addFund(-500) adds 500 to each expense counter
	/// and lowers the fund by 500.
	/// </summary>
	public void addFund(long l)
	{
		if (l < 0L)
		{
			this.m_sdwa[6] = (int)(this.m_sdwa[6] - l);
			this.m_sdwa[7] = (int)(this.m_sdwa[7] - l);
			this.m_sdwa[8] = (int)(this.m_sdwa[8] - l);
		}
		else
		{
			this.m_sdwa[0] = (int)(this.m_sdwa[0] + l);
			this.m_sdwa[1] = (int)(this.m_sdwa[1] + l);
			this.m_sdwa[2] = (int)(this.m_sdwa[2] + l);
		}
		this.setFund(this.m_la[1] + l);
	}
	
	public void setFund(long l)
	{
		this.m_la[1] = l;
		this.setFund();
	}
	
	/// <summary>
	/// Keeps block counters equal to the sum over cells: the old cell's share is removed before the
	/// write and the new one's added after. A level-4 H building (type 12) removes 4, and a station
	/// removes 3. Off-map writes are ignored, and the index is always replaced by p.
	/// </summary>
	public void setMapTyp(int y, int x, int t, int p)
	{
		if (y < 0 || y >= this.m_swa[0] || x < 0 || x >= this.m_swa[1])
		{
			return;
		}
		int num = this.m_sbaMapTyp[y * this.m_swa[1] + x];
		if (num >= 9 && num <= 20)
		{
			Block.addHP(y / 5, x / 5, 9 - num - 1);
		}
		if (num >= 21 && num <= 32)
		{
			Block.addOP(y / 5, x / 5, 21 - num - 1);
		}
		if (num == 8)
		{
			Block.addOP(y / 5, x / 5, -3);
		}
		this.m_sbaMapTyp[y * this.m_swa[1] + x] = (sbyte)t;
		this.m_sdwaMapIdx[y * this.m_swa[1] + x] = p;
		this.addBlockP(y / 5, x / 5, t);
	}
	
	public void setMapTyp(int y, int x, int t)
	{
		this.setMapTyp(y, x, t, 0);
	}
	
	public void addBlockP(int by, int bx, int t)
	{
		if (t >= 9 && t <= 20)
		{
			Block.addHP(by, bx, t - 9 + 1);
		}
		if (t >= 21 && t <= 32)
		{
			Block.addOP(by, bx, t - 21 + 1);
		}
		if (t == 8)
		{
			Block.addOP(by, bx, 3);
		}
	}
	
	public void setMapIdx(int[] yx, int p)
	{
		for (int i = 0; i < yx.Length; i += 2)
		{
			this.setMapIdx(yx[i], yx[i + 1], p);
		}
	}
	
	public void setMapIdx(int y, int x, int p)
	{
		if (y < 0 || y >= this.m_swa[0] || x < 0 || x >= this.m_swa[1])
		{
			return;
		}
		this.m_sdwaMapIdx[y * this.m_swa[1] + x] = p;
	}
	
	/// <summary>
	/// Negative results are ignored by setMapVal_byx, so adding -2 to a value of 1 leaves it at 1.
	/// </summary>
	public void addMapVal_myx(int my, int mx, int a)
	{
		this.setMapVal_myx(my, mx, this.getMapVal_myx(my, mx) + a);
	}
	
	public void addMapVal_byx(int by, int bx, int a)
	{
		this.setMapVal_byx(by, bx, this.getMapVal_byx(by, bx) + a);
	}
	
	public void setMapVal_myx(int my, int mx, int v)
	{
		this.setMapVal_byx(my / 5, mx / 5, v);
	}
	
	/// <summary>
	/// Land held as an asset is revalued: for each owned, station or platform cell in the 5×5
	/// block, m_la[5] moves by the new minus the old land value. Three owned cells going from 0 to
	/// 32 add 3·64.
	/// </summary>
	public void setMapVal_byx(int by, int bx, int v)
	{
		if (by < 0 || by >= Sub.m_iBY || bx < 0 || bx >= Sub.m_iBX)
		{
			return;
		}
		if (v < 0)
		{
			return;
		}
		for (int i = by * 5; i < by * 5 + 5; i++)
		{
			for (int j = bx * 5; j < bx * 5 + 5; j++)
			{
				int mapTyp = this.getMapTyp(i, j);
				if (mapTyp == 0 || mapTyp == 8 || mapTyp == 4)
				{
					this.m_la[5] -= this.getLandValue_byx(by, bx);
					this.m_la[5] += this.getLandValue(v);
				}
			}
		}
		Block.setLandValue(by * Sub.m_iBX + bx, v);
	}
	
	/// <summary>
	/// ORs bits into the block value without revaluing assets, so checkMapVal_byx can clear the
	/// flag later.
	/// </summary>
	public void setMapValBit_byx(int by, int bx, int v)
	{
		if (by < 0 || by >= Sub.m_iBY || bx < 0 || bx >= Sub.m_iBX)
		{
			return;
		}
		Block.orLandValue(by * Sub.m_iBX + bx, v);
	}
	
	public void setPrimitiveTrainClr(int c)
	{
		int[] colorArray = this.m_prTrain1.getColorArray();
		colorArray[4] = c;
		colorArray[3] = c;
		colorArray[2] = c;
		colorArray[1] = c;
		colorArray[0] = c;
	}
	
	/// <summary>
	/// Puts the rail cursor on the corner of the cursor cell, ×100.
	/// </summary>
	public void setRYXfromAYX()
	{
		this.m_sdwa[13] = this.getRYfromMY(this.m_swa[4]);
		this.m_sdwa[14] = this.getRXfromMX(this.m_swa[5]);
	}
	
	public void eraseSignal(int z, int y, int x)
	{
		Heisoku.eraseSignalAntennaHeisoku(z, y, x);
	}
	
	/// <summary>
	/// Charges 1000 and refreshes train blocks only when the signal was actually added.
	/// </summary>
	public void setSignal(int z, int y, int x)
	{
		if (Heisoku.addSignalAntennaHeisoku(z, y, x, 3) != 0)
		{
			Train.renewHeisoku();
			this.addFund(-1000L);
		}
	}
	
	/// <summary>
	/// Updates only for the followed train and only when the form changes. The caption is sized to
	/// the name and placed at the bottom right, half a font height per byte wide and above the rows
	/// that m_sba[4] reserves.
	/// </summary>
	public void setTrainStateC(int ti, int fo)
	{
		if (ti != this.m_iTrainIdx)
		{
			return;
		}
		if (this.m_iPutTrainStC == fo)
		{
			return;
		}
		this.m_bPutTrainStC = 1;
		this.m_iPutTrainStC = fo;
		J_String jstring = Station.getName(Form.m_st[fo]);
		TUWnd.setStringAutoWidth(this.m_iWndTrainStateC, 0, jstring);
		TUWnd.m_iaX[this.m_iWndTrainStateC] = this.getWidth() - 2 - this.getFontSize() * jstring.getBytes().Length / 2;
		TUWnd.m_iaY[this.m_iWndTrainStateC] = this.getHeight() - this.getFontSize() * ((this.m_sba[4] & 3) * 13 + 6) / 6;
	}
	
	/// <summary>
	/// Looks for a rail passing through both the cursor and the start point. When found, its index
	/// goes into m_iCmdPrm, both ends take their height on it, and the cost is 100 per unit of 3D
	/// length. Otherwise m_sqwCost is -1, which putCursorR draws as invalid.
	/// </summary>
	public void renewCostForm()
	{
		int[] all_RZYX = Rail.getAll_RZYX(this.m_iFZ, this.m_sdwa[13], this.m_sdwa[14]);
		if (all_RZYX == null)
		{
			this.m_sqwCost = -1L;
			return;
		}
		int[] all_RZYX2 = Rail.getAll_RZYX(this.m_iFZ, this.m_iFY, this.m_iFX);
		for (int num = 0; num < all_RZYX.Length; num++)
		{
			for (int num2 = 0; num2 < all_RZYX2.Length; num2++)
			{
				if (all_RZYX[num] == all_RZYX2[num2])
				{
					this.m_iCmdPrm = all_RZYX[num];
					this.m_iFZ = Rail.getZ(all_RZYX[num], this.m_iFY, this.m_iFX);
					this.m_sdwa[12] = Rail.getZ(all_RZYX[num], this.m_sdwa[13], this.m_sdwa[14]);
					this.m_sqwCost = TUJLib.getLength(this.m_iFZ, this.m_iFY, this.m_iFX, this.m_sdwa[12], this.m_sdwa[13], this.m_sdwa[14]) * 100;
					return;
				}
			}
		}
		this.m_sqwCost = -1L;
	}
	
	/// <summary>
	/// Same search over platforms, with a flat cost of 1000. A cursor on the start point is
	/// invalid.
	/// </summary>
	public void renewCostRForm()
	{
		if (this.m_sdwa[13] == this.m_iFY && this.m_sdwa[14] == this.m_iFX)
		{
			this.m_sqwCost = -1L;
			return;
		}
		int[] all_RYX = FoBuild.getAll_RYX(this.m_sdwa[13], this.m_sdwa[14]);
		if (all_RYX == null)
		{
			this.m_sqwCost = -1L;
			return;
		}
		int[] all_RYX2 = FoBuild.getAll_RYX(this.m_iFY, this.m_iFX);
		for (int num = 0; num < all_RYX.Length; num++)
		{
			for (int num2 = 0; num2 < all_RYX2.Length; num2++)
			{
				if (all_RYX[num] == all_RYX2[num2])
				{
					this.m_iCmdPrm = all_RYX[num];
					this.m_sqwCost = 1000L;
					return;
				}
			}
		}
		this.m_sqwCost = -1L;
	}
	
	/// <summary>
	/// Opens the dialog on the first option with focus on the option row.
	/// </summary>
	public void startWndYesNo()
	{
		this.m_bYesNo = 1;
		TUWnd2.m_ia2Pos[this.m_iWndYesNo] = 0;
		this.m_iYesNoY = 0;
		TUWnd.swapTextColor(this.m_iWndYesNo, 0);
	}
	
	/// <summary>
	/// Back to 2D with the view centred on the cursor cell.
	/// </summary>
	public void to2D()
	{
		if (this.m_sba[5] == 0)
		{
			return;
		}
		this.m_sba[5] = 0;
		this.m_sdwa[15] = this.m_swa[4] * 100;
		this.m_sdwa[16] = this.m_swa[5] * 100;
	}
	
	public unsafe void toTV()
	{
		this.m_sba[5] = 1;
		Module1.wglMakeCurrent(this.m_gl.m_hDC, Module1.g_hRC);
	}
	
	/// <summary>
	/// Seeds the fine cursor from the cursor cell at 100000 per cell.
	/// </summary>
	public unsafe void toQV()
	{
		this.m_sba[5] = 2;
		this.m_la[11] = this.m_swa[4] * 100L * 10L * 100L;
		this.m_la[12] = this.m_swa[5] * 100L * 10L * 100L;
		Module1.wglMakeCurrent(this.m_gl.m_hDC, Module1.g_hRC);
	}
	
	public unsafe void to3D()
	{
		this.m_sba[5] = 3;
		Module1.wglMakeCurrent(this.m_gl.m_hDC, Module1.g_hRC);
	}
	
	/// <summary>
	/// Cycles the view mode 0 → 1 → 2 → 3 → 0.
	/// </summary>
	public void change3D()
	{
		if (this.m_sba[5] == 0)
		{
			this.toTV();
		}
		else if (this.m_sba[5] == 1)
		{
			this.toQV();
		}
		else if (this.m_sba[5] == 2)
		{
			this.to3D();
		}
		else
		{
			this.to2D();
		}
		this.repaint();
	}
	
	/// <summary>
	/// Rail indices present at both the start point and the cursor. Empty when the cursor has none.
	/// </summary>
	public int[] getAllRail_FR()
	{
		int[] all_StartEnd = Rail.getAll_StartEnd(this.m_iFY, this.m_iFX);
		int[] all_StartEnd2 = Rail.getAll_StartEnd(this.m_sdwa[13], this.m_sdwa[14]);
		int[] array = new int[0];
		if (all_StartEnd2 != null)
		{
			for (int i = 0; i < all_StartEnd.Length; i++)
			{
				int num = all_StartEnd[i];
				for (int j = 0; j < all_StartEnd2.Length; j++)
				{
					if (num == all_StartEnd2[j])
					{
						array = TUJLib.arrayadd(array, num);
					}
				}
			}
		}
		return array;
	}
	
	/// <summary>
	/// For each rail in the cell, adds its index followed by Rail.getCrossM's values, giving the
	/// five-int groups that removeRail and putMap step through.
	/// </summary>
	public int[] getRailListM(int y, int x, int lo, int hi)
	{
		int[] allM = Rail.getAllM(y, x, lo, hi);
		int num = 0;
		if (allM != null)
		{
			num = allM.Length;
		}
		int[] array = new int[0];
		for (int i = 0; i < num; i++)
		{
			array = TUJLib.arrayadd(array, allM[i]);
			array = TUJLib.arrayadd(array, Rail.getCrossM(allM[i], y, x));
		}
		return array;
	}
	
	public int[] getRailListM(int lo, int hi)
	{
		return this.getRailListM(this.m_swa[4], this.m_swa[5], lo, hi);
	}
	
	/// <summary>
	/// Collects the groups over the rectangle and removes repeated groups of five.
	/// </summary>
	public int[] getRailListM(int lo, int hi, byte re)
	{
		int[] result;
		if (re == 0)
		{
			result = this.getRailListM(lo, hi);
		}
		else
		{
			int[] array = null;
			int i = this.m_iFY;
			while (true)
			{
				int j = this.m_iFX;
				while (true)
				{
					array = TUJLib.arrayadd(array, this.getRailListM(i, j, lo, hi));
					if (j == this.m_swa[5])
					{
						break;
					}
					j += this.getSign(this.m_swa[5] - this.m_iFX);
				}
				if (i == this.m_swa[4])
				{
					break;
				}
				i += this.getSign(this.m_swa[4] - this.m_iFY);
			}
			result = TUJLib.eraseRepeatN(array, 5);
		}
		return result;
	}
	
	/// <summary>
	/// Next set bit of d after v, cyclic over 0–7: with bits 0 and 3 set and v 3, the result is 0.
	/// d must have a bit in 0–7 set or the loop never ends.
	/// </summary>
	public int nextVector(int d, int v)
	{
		do
		{
			v++;
			if (v == 8)
			{
				v = 0;
			}
		}
		while ((1 << v & d) == 0);
		return v;
	}
	
	/// <summary>
	/// Splits a zero-terminated buffer at commas into up to 16 zero-terminated fields, 256 bytes
	/// apart. Returns the field count: "a,b" gives 2, and a 16th comma returns 16 at once.
	/// </summary>
	public unsafe int division(FieldBuffer* cpp, sbyte* buf)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		while (buf[num3] != 0)
		{
			if (buf[num3] == 44)
			{
				cpp->m_sb[num2 * 256 + num] = 0;
				num2++;
				num = 0;
				if (num2 == 16)
				{
					return 16;
				}
			}
			else
			{
				cpp->m_sb[num2 * 256 + num] = buf[num3];
				num++;
			}
			num3++;
		}
		cpp->m_sb[num2 * 256 + num] = 0;
		return num2 + 1;
	}
	
	/// <summary>
	/// Keypad masks indexed like the two arrays below.
	/// </summary>
	public static int[] m_iaKA = new int[19];
	
	/// <summary>
	/// Press phase per key: 0 released, 1 pressed, 2 held, 3 repeat tick.
	/// </summary>
	public static sbyte[] m_sbaKey = new sbyte[19];
	
	/// <summary>
	/// Per key, ms held while positive, or time since release as a negative count clamped at
	/// -32768.
	/// </summary>
	public static short[] m_swaKey = new short[19];
	
	public static readonly J_String m_sIME = new J_String();
	
	public DJFont m_fontM;
	
	public DJFont m_fontS;
	
	public DJFont m_fontT;
	
	/// <summary>
	/// Pseudo-random state for RND_get. Both start at 0, so a fresh canvas gives the same sequence.
	/// </summary>
	public int RND_type;
	
	public int RND_count;
	
	public int m_iState;
	
	public int m_iWndBG;
	
	public int m_iWndTitleBG;
	
	public int m_iWndTitleMenu;
	
	public int m_iWndTitleHajime;
	
	public int m_iWndTitleChoMapSize;
	
	public int m_iWndTitleChoTimeScale;
	
	public int m_iWndTitleSonotaA;
	
	public int m_iWndTitleSonotaB;
	
	public int m_iWndTitleLogin;
	
	public int m_iWndCmd;
	
	public int m_iWndCRail;
	
	public int m_iWndCRSecchi;
	
	public int m_iWndCRKouka;
	
	public int m_iWndCRKFusetsu;
	
	public int m_iWndCTrain;
	
	public int m_iWndCStation;
	
	public int m_iWndCSignal;
	
	public int m_iWndCTochi;
	
	public int m_iWndCFunc;
	
	public int m_iWndCFCPut;
	
	public int m_iWndCFCBalance;
	
	public int m_iWndCFCFont;
	
	public int m_iWndCFCEtc;
	
	public int m_iWndAssets;
	
	public int m_iWndIncome;
	
	public int m_iWndAccount;
	
	public int m_iWndDate;
	
	public int m_iWndFund;
	
	public int m_iWndTime;
	
	public int m_iWndMsg;
	
	public int m_iWndCoordinateM;
	
	public int m_iWndCoordinateR;
	
	public int m_iWndPointCmd;
	
	public int m_iWndFormCmd;
	
	public int m_iWndFormState;
	
	public int m_iWndStationName;
	
	public int m_iWndStationNameS;
	
	public int m_iWndStationCmd;
	
	public int m_iWndStationState;
	
	public int m_iWndTrainCmd;
	
	public int m_iWndTrainPrm;
	
	public int m_iWndTrainState;
	
	public int m_iWndTrainStateB;
	
	public int m_iWndTrainStateC;
	
	public int m_iWndDiaM;
	
	public int m_iWndDiaTime;
	
	public int m_iWndCost;
	
	public int m_iWndTrainList;
	
	public int m_iWndRank;
	
	public int m_iWndYesNo;
	
	public int m_iWndBuyTrain;
	
	public int m_iWndEntryMain;
	
	public int m_iWndEntryCmd;
	
	public int m_iWndRankResultMain;
	
	public int m_iWndRankResultCmd;
	
	/// <summary>
	/// Time the message stays. Cursor and confirm input set it to 0.
	/// </summary>
	public int m_iMsgWait;
	
	public int m_iAccountWait;
	
	public int m_bRepaint;
	
	public int m_bPaint;
	
	public int m_bNextFrame;
	
	public int m_bWaitNF;
	
	public int m_bSend;
	
	public int m_bLogin;
	
	public static int m_b2IME;
	
	public J_String m_sNickName;
	
	public int m_iIdx;
	
	public int m_iArrowY;
	
	public int m_iArrowX;
	
	public int m_iArrowR;
	
	public int m_bCmd;
	
	public int m_bCCost;
	
	public int m_bCRail;
	
	public int m_bCRSecchi;
	
	public int m_bCRKouka;
	
	public int m_bCRKFusetsu;
	
	public int m_bCStation;
	
	public int m_bCTrain;
	
	public int m_bCSignal;
	
	public int m_bCTochi;
	
	public int m_bCFunc;
	
	public int m_bCFCPut;
	
	public int m_bCFCBalance;
	
	public int m_bCFCFont;
	
	public int m_bCFCEtc;
	
	public int m_bCStatus;
	
	public int m_bAccount;
	
	public int m_iCmdNow;
	
	/// <summary>
	/// Slope for extendRail (32767 flat) or the rail or platform index found by renewCostForm and
	/// renewCostRForm.
	/// </summary>
	public int m_iCmdPrm;
	
	public int m_bCursorM;
	
	public int m_bCursorR;
	
	public int m_iYesNoY;
	
	public int m_iSubCmdPos;
	
	/// <summary>
	/// Pending cost of the previewed action. -1 marks an invalid target.
	/// </summary>
	public long m_sqwCost;
	
	/// <summary>
	/// Start point in rail units. m_iFY -1 means none.
	/// </summary>
	public int m_iFZ;
	
	public int m_iFY;
	
	public int m_iFX;
	
	public int m_iFCY;
	
	public int m_iFCX;
	
	public int m_iNY;
	
	public int m_iNX;
	
	public int m_iVV;
	
	public int m_iVH;
	
	/// <summary>
	/// Preview mode read by putCursorR.
	/// </summary>
	public int m_iFT;
	
	public int m_iDia;
	
	public int m_bPointDia;
	
	public int m_bPointCmd;
	
	public int m_bFormDia;
	
	public int m_bFormCmd;
	
	public int m_bStation;
	
	public int m_bTrainCmd;
	
	public int m_bBuyTrain;
	
	public int m_bYesNo;
	
	public int m_bDblClk;
	
	public int m_iDiaPos;
	
	/// <summary>
	/// Range start for the timetable position. -1 allows free wrapping.
	/// </summary>
	public int m_iDiaPF;
	
	public int m_iDiaPS;
	
	public int m_bDiaC;
	
	/// <summary>
	/// Train whose caption is shown and whose position the view follows when locked.
	/// </summary>
	public int m_iTrainIdx;
	
	public int m_bTrainLock;
	
	public int m_bTrainView;
	
	public int m_iTrainC;
	
	public int m_iTrainS;
	
	public int m_bTrain;
	
	public uint m_dwCount;
	
	public int m_iBeforeHour;
	
	public int m_iBeforeDay;
	
	public int m_iBeforeMonth;
	
	public int m_iBeforeYear;
	
	public int m_iBuyTrain;
	
	public int m_iBuyTrainCom;
	
	public int m_iBuyTrainClr;
	
	public uint m_dwLastRefresh;
	
	public long m_lSaveDT;
	
	public int m_iNextCount;
	
	public int m_iScanKeyCount;
	
	public byte m_bPutMap;
	
	public byte m_bPutRail3D;
	
	public int m_iPutRailFY;
	
	public int m_iPutRailFX;
	
	public int m_iPutRailTY;
	
	public int m_iPutRailTX;
	
	public int m_bPutSketch;
	
	public byte m_bPutTrainStC;
	
	public int m_iPutTrainStC;
	
	/// <summary>
	/// Per-cell flags that selectRegion sets for the 3D view.
	/// </summary>
	public sbyte[] m_sbaSelectRegion;
	
	/// <summary>
	/// Selected rails in groups of five, index first.
	/// </summary>
	public int[] m_iaRailList;
	
	public Transform m_trans;
	
	public Primitive m_prCursorA;
	
	public Primitive m_prCursorB;
	
	public Primitive m_prCursorW;
	
	public Group m_grCursor;
	
	public Primitive m_prCursorM;
	
	public Primitive m_prArrow;
	
	public Primitive m_prSelectRegion;
	
	public Primitive m_prSea;
	
	public Primitive m_prPlatform;
	
	public Primitive m_prPfPillar;
	
	public Primitive m_prStBuild;
	
	public Primitive m_prTrain1;
	
	public Primitive m_prTrain2;
	
	public Primitive m_prRail1;
	
	public Primitive m_prRail2;
	
	public Primitive m_prRailE;
	
	public Primitive m_prPier;
	
	public Primitive m_prSky;
	
	public Primitive m_prGround;
	
	public Primitive m_prRoadH;
	
	public Primitive m_prRoadC;
	
	public Group m_grTrain;
	
	public Group m_grRailG;
	
	public Group m_grRailE;
	
	public Model[] m_modelBuilding;
	
	public Model[] m_modelPlugin;
	
	public int[] m_iMPHL;
	
	public int[] m_iMPOL;
	
	public int m_iMPCnt;
	
	public int m_iMouseY;
	
	public int m_iMouseX;
	
	/// <summary>
	/// Left button state: -1 on release and above 1 while dragging.
	/// </summary>
	public int m_iMouseL;
	
	public int m_iMouseLY;
	
	public int m_iMouseLX;
	
	/// <summary>
	/// View centre saved at press time, to which drags add their offset.
	/// </summary>
	public int m_iMouseLRCY;
	
	public int m_iMouseLRCX;
	
	public int m_iMouseR;
	
	public int m_iMouseWheel;
	
	public int m_bMouseMove;
	
	public int m_bMouseClick;
	
	public int m_bCursorMap;
	
	public unsafe HBITMAP__* m_hBMP;
	
	public int m_iBMPWidth;
	
	public int m_iBMPHeight;
	
	/// <summary>
	/// Pixels per map cell, set by renewBlockSize.
	/// </summary>
	public int m_iBlockSize;
	
	public int m_iDiaSizeY;
	
	public int m_iDiaSizeX;
	
	/// <summary>
	/// Settings bytes, including [2] pause, [5] view mode, [6] autosave, [9] station names, [11]
	/// grid, [12] train overlay, [15] font and [16] a level that shrinks passenger rings and
	/// building spread.
	/// </summary>
	public sbyte[] m_sba;
	
	/// <summary>
	/// [0] map rows, [1] columns, [2] zoom level, [3] camera angle, [4] and [5] cursor cell y and
	/// x.
	/// </summary>
	public short[] m_swa;
	
	/// <summary>
	/// [0]–[2] income counters, [6]–[8] expense counters, [12]–[14] rail cursor z, y, x, and [15]
	/// and [16] view centre, all in rail units where positional.
	/// </summary>
	public int[] m_sdwa;
	
	/// <summary>
	/// [0] clock in ms, [1] fund, [2] running-cost accumulator, [3]–[6] assets, [7] fare total, [8]
	/// losses on purchases and sales, [11] and [12] fine cursor at 100000 per cell.
	/// </summary>
	public long[] m_la;
	
	public sbyte[] m_sbaMapTyp;
	
	public int[] m_sdwaMapIdx;
	
	/// <summary>
	/// One packed RGB colour per train type, 47 in all.
	/// </summary>
	public int[] BuyTrainClr;
	
	public sbyte[] LoginID;
	
	public sbyte[] LoginPass;
	
	public sbyte[] Plugin;
	
	public sbyte m_sbVer;
}
