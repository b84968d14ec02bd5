/*
 * Splits the rail network into blocks: rebuild floods through rails joined end to end, stopping at
 * antenna points, and writes each rail's block number into Rail.m_iHS. Per block it keeps m_ti,
 * carried over from the old numbering, and the first two signals found on its rails; renewSignal
 * then sets each signal's state from its block's m_ti. Methods that add rails or add or erase
 * antennas call rebuild afterwards, and division also moves platform segments onto the cut rails.
 */
using System;
using System.Collections.Generic;

public static class Heisoku
{
	public static short[] m_ti = new short[0];
	public static short[] m_si0 = new short[0];
	public static short[] m_si1 = new short[0];
	
	public static void resize(int n)
	{
		int o = size();
		Array.Resize(ref m_ti, n);
		Array.Resize(ref m_si0, n);
		Array.Resize(ref m_si1, n);
		for (int h = o; h < n; h++)
		{
			m_ti[h] = m_si0[h] = m_si1[h] = -1;
		}
	}
	
	public static int size()
	{
		return m_ti.Length;
	}
	
	public static byte isValid(int h)
	{
		// Only a range check; every slot below size() counts as valid.
		return (byte)(h >= 0 && h < size() ? 1 : 0);
	}
	
	public static void rebuild()
	{
		// The old block table and the old block numbers of rails are kept so each new block can
		// take over the m_ti of an old one.
		short[] ot = m_ti, oh = (short[])Rail.m_iHS.Clone();
		int nr = Rail.size(), n = 0;
		for (int k = 0; k < nr; k++)
		{
			Rail.m_iHS[k] = -1;
		}
		for (int k = 0; k < nr; k++)
		{
			// Skips dead rails and rails already reached from an earlier start; each new start
			// opens block n.
			if (Rail.isValid(k) == 0 || Rail.m_iHS[k] >= 0)
			{
				continue;
			}
			Queue<int> q = new Queue<int>();
			Rail.m_iHS[k] = (short)n;
			q.Enqueue(k);
			while (q.Count > 0)
			{
				int j = q.Dequeue();
				// Both ends of the rail: j names one end and j | 16384 the other.
				foreach (int r in new int[] { j, j | 16384 })
				{
					int[] p = Rail.getEndZYX(r);
					// An end at an antenna point does not spread, so rails meeting there land in
					// different blocks.
					if (Antenna.search(p[0], p[1], p[2]) >= 0)
					{
						continue;
					}
					foreach (int c in Rail.searchRailEnd(p[0], p[1], p[2]))
					{
						// Codes from searchRailEnd carry the end in bit 16384; & 16383 gives the
						// rail index.
						if (Rail.m_iHS[c & 16383] < 0)
						{
							Rail.m_iHS[c & 16383] = (short)n;
							q.Enqueue(c & 16383);
						}
					}
				}
			}
			n++;
		}
		// Resizing to 0 first makes resize mark all n entries as -1, including the ones that
		// existed before.
		resize(0);
		resize(n);
		for (int k = 0; k < nr; k++)
		{
			int h = Rail.m_iHS[k];
			if (h < 0)
			{
				continue;
			}
			// A block takes the first non-negative old m_ti met in rail order: if rails 3 and 7
			// form block 0 and only rail 7's old block had a value, block 0 gets it.
			if (m_ti[h] < 0 && oh[k] >= 0 && oh[k] < ot.Length)
			{
				m_ti[h] = ot[oh[k]];
			}
			foreach (short s in new short[] { Rail.m_iSS[k], Rail.m_iSE[k] })
			{
				// The first two signals found, in rail order with each rail's start signal before
				// its end signal, go to m_si0 and m_si1; further ones are not recorded.
				if (s >= 0 && m_si0[h] < 0)
				{
					m_si0[h] = s;
				}
				else if (s >= 0 && m_si1[h] < 0)
				{
					m_si1[h] = s;
				}
			}
		}
		renewSignal();
	}
	
	public static void renewSignal()
	{
		for (int k = 0; k < Rail.size(); k++)
		{
			foreach (int s in new int[] { Rail.m_iSS[k], Rail.m_iSE[k] })
			{
				if (Rail.isValid(k) != 0 && s >= 0)
				{
					// State 0 when the block's m_ti is set, 5 when it is -1.
					Signal.m_st[s] = (sbyte)(m_ti[Rail.m_iHS[k]] >= 0 ? 0 : 5);
				}
			}
		}
	}
	
	public static void addRail(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		if (Rail.add(fz, fy, fx, tz, ty, tx) >= 0)
		{
			rebuild();
		}
	}
	
	// give every rail end at P without a signal a new one (e = -1) or erase them (e = 1)
	private static void signals(int z, int y, int x, int e)
	{
		foreach (int c in Rail.searchRailEnd(z, y, x) ?? new int[0])
		{
			short[] a = c < 16384 ? Rail.m_iSS : Rail.m_iSE;
			int k = c & 16383;
			if (e > 0 && a[k] >= 0)
			{
				Signal.erase(a[k]);
			}
			// With e = -1, an end without a signal gets the new index from Signal.add and an end
			// that has one keeps it.
			a[k] = (short)(e > 0 ? -1 : a[k] < 0 ? Signal.add() : a[k]);
		}
	}
	
	public static void checkSignalAntennaHeisoku(int z, int y, int x)
	{
		if (Antenna.search(z, y, x) >= 0)
		{
			signals(z, y, x, -1);
			rebuild();
		}
	}
	
	public static byte addSignalAntennaHeisoku(int z, int y, int x, int t)
	{
		// Gives 0 when an antenna is already there or no rail passes the point.
		if (Antenna.search(z, y, x) >= 0 || Rail.getAll_RZYX(z, y, x) == null)
		{
			return 0;
		}
		// rebuild only tests antennas at rail ends, which is why rails and platform segments are
		// divided at the point before the antenna goes in.
		Rail.division(z, y, x);
		division(z, y, x);
		Antenna.add(t, z, y, x);
		signals(z, y, x, -1);
		rebuild();
		return 1;
	}
	
	public static byte eraseSignalAntennaHeisoku(int z, int y, int x)
	{
		int a = Antenna.search(z, y, x);
		if (a < 0)
		{
			return 0;
		}
		Antenna.erase(a);
		// Signals on rail ends at the point are erased and their slots set to -1, and rebuild then
		// lets the two sides merge into one block.
		signals(z, y, x, 1);
		rebuild();
		return 1;
	}
	
	/// <summary>
	/// For each live segment, a rail with exactly its ends rebinds m_ri; otherwise a segment
	/// passing (y, x) is cut there.
	/// </summary>
	public static void division(int z, int y, int x)
	{
		for (int f = 0; f < FoBuild.size(); f++)
		{
			if (FoBuild.isValid(f) == 0)
			{
				continue;
			}
			int fz = FoBuild.m_fz[f], fy = FoBuild.m_fy[f], fx = FoBuild.m_fx[f], tz = FoBuild.m_tz[f], ty = FoBuild.m_ty[f], tx = FoBuild.m_tx[f];
			int ri = Rail.searchIndex(fz, fy, fx, tz, ty, tx);
			if (ri >= 0)
			{
				FoBuild.m_ri[f] = (short)ri;
			}
			else if (Rail.isOnSegment(fy, fx, ty, tx, y, x))
			{
				// The cut keeps the first part in f and puts the second in a new slot at the end:
				// a segment from x 0 to 400 cut at x 200 becomes f from 0 to 200 and b from 200 to
				// 400, both in the same form.
				int b = FoBuild.size();
				FoBuild.resize(b + 1);
				FoBuild.m_ri[f] = (short)Rail.searchIndex(fz, fy, fx, z, y, x);
				FoBuild.m_tz[f] = (short)z;
				FoBuild.m_ty[f] = y;
				FoBuild.m_tx[f] = x;
				FoBuild.m_fo[b] = FoBuild.m_fo[f];
				FoBuild.m_gym[b] = FoBuild.m_gym[f];
				FoBuild.m_ri[b] = (short)Rail.searchIndex(z, y, x, tz, ty, tx);
				FoBuild.m_fz[b] = (short)z;
				FoBuild.m_fy[b] = y;
				FoBuild.m_fx[b] = x;
				FoBuild.m_tz[b] = (short)tz;
				FoBuild.m_ty[b] = ty;
				FoBuild.m_tx[b] = tx;
			}
		}
		rebuild();
	}
	
	public static int addFoBuild(int ri, int fz, int fy, int fx, int tz, int ty, int tx, int si, int ym)
	{
		// -1 when the rail is dead, either end is not on that rail, or both ends share y and x.
		if (Rail.isValid(ri) == 0 || Array.IndexOf(Rail.getAll_RZYX(fz, fy, fx) ?? new int[0], ri) < 0 || Array.IndexOf(Rail.getAll_RZYX(tz, ty, tx) ?? new int[0], ri) < 0 || fy == ty && fx == tx)
		{
			return -1;
		}
		for (int f = 0; f < FoBuild.size(); f++)
		{
			// -2 when it overlaps a live segment on the same rail, as Rail.isOverlap reports with
			// a predicate that accepts any pair.
			if (FoBuild.isValid(f) != 0 && FoBuild.m_ri[f] == ri && Rail.isOverlap(fy, fx, ty, tx, FoBuild.m_fy[f], FoBuild.m_fx[f], FoBuild.m_ty[f], FoBuild.m_tx[f], (a, b) => true))
			{
				return -2;
			}
		}
		return FoBuild.add(ri, fz, fy, fx, tz, ty, tx, si, ym);
	}
	
	public static void removeFoBuild(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		for (int f = 0; f < FoBuild.size(); f++)
		{
			// Erases each live segment whose y/x line holds both given points.
			if (FoBuild.isValid(f) != 0 && Rail.isOnSegment(FoBuild.m_fy[f], FoBuild.m_fx[f], FoBuild.m_ty[f], FoBuild.m_tx[f], fy, fx) && Rail.isOnSegment(FoBuild.m_fy[f], FoBuild.m_fx[f], FoBuild.m_ty[f], FoBuild.m_tx[f], ty, tx))
			{
				FoBuild.erase(f);
			}
		}
	}
	
	public static byte removeFoBuild_rail(int k)
	{
		byte b = 0;
		// Returns 1 if any segment on rail k was erased.
		for (int f = 0; f < FoBuild.size(); f++)
		{
			if (FoBuild.isValid(f) != 0 && FoBuild.m_ri[f] == k)
			{
				FoBuild.erase(f);
				b = 1;
			}
		}
		return b;
	}
}
