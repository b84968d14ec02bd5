/*
 * Draws windows, tracks a highlighted cursor row for each, and records screen hit areas. put lays
 * out a window's texts and paints them through m_tug. It records each text's screen rectangle in
 * TUW_Text and the window's rectangle stamped with the current frame number. beginFrame must run
 * before a frame's put calls: it advances the frame number and empties the drawn list, so hit and
 * cmdSet only match windows put since then. setPos, cmdUp and cmdDown move the highlight by
 * swapping text colours.
 */
using System;
using System.Collections.Generic;

public static class TUWnd2
{
	public static int[] m_ia2Pos = new int[0];
	public static TUGrph m_tug;
	private static int m_iFrame;
	private static int[][] m_ia2Rect = new int[0][];
	private static List<int> m_lDrawn = new List<int>();
	public static void init()
	{
		TUW_Text.clear();
		TUWnd.clear();
		TUWnd2.m_ia2Pos = new int[0];
		TUWnd2.m_ia2Rect = new int[0][];
		TUWnd2.m_lDrawn.Clear();
		// Window 0 is created as a placeholder so that real windows start at index 1, the first
		// index TUWnd accepts.
		TUWnd.add(0, 0, 0, 0, -1);
	}
	
	public static void put(int wnd)
	{
		if (TUWnd2.m_tug == null || TUWnd2.m_tug.m_font == null || wnd <= 0 || wnd >= TUWnd.m_iCount)
		{
			return;
		}
		Graphics g = TUWnd2.m_tug.m_g;
		DJFont f = TUWnd2.m_tug.m_font;
		int lh = f.getHeight();
		// Texts with a negative x or y are placed automatically: x at margin m, and y stacked by
		// row. With a font height of 16, m is 4, row 2 sits at 4 + 2 * 16 = 36, and the window is
		// at least 36 + 16 + 4 = 56 high.
		int m = Math.Max(2, lh / 4);
		int[] ta = TUWnd.m_ia2Text[wnd];
		int w = 0;
		int h = 0;
		for (int i = 0; i < ta.Length; i++)
		{
			int t = ta[i];
			w = Math.Max(w, (TUW_Text.m_iaX[t] >= 0 ? TUW_Text.m_iaX[t] : m) + f.stringWidth(TUW_Text.m_sa[t]) + m);
			h = Math.Max(h, (TUW_Text.m_iaY[t] >= 0 ? TUW_Text.m_iaY[t] : m + i * lh) + lh + m);
		}
		// A stored width or height above 0 overrides the measured size.
		w = TUWnd.m_iaW[wnd] > 0 ? TUWnd.m_iaW[wnd] : w;
		h = TUWnd.m_iaH[wnd] > 0 ? TUWnd.m_iaH[wnd] : h;
		int wx = TUWnd.m_iaX[wnd];
		int wy = TUWnd.m_iaY[wnd];
		int bc = TUWnd.m_iaBC[wnd];
		if (bc >= 0)
		{
			g.setColor(bc);
			g.fillRect(wx, wy, w, h);
			g.setColor(0x888888);
			g.drawRect(wx, wy, w - 1, h - 1);
		}
		for (int i = 0; i < ta.Length; i++)
		{
			int t = ta[i];
			int x = TUW_Text.m_iaX[t] >= 0 ? TUW_Text.m_iaX[t] : m;
			TUW_Text.m_iaDX[t] = wx + x;
			TUW_Text.m_iaDY[t] = wy + (TUW_Text.m_iaY[t] >= 0 ? TUW_Text.m_iaY[t] : m + i * lh);
			// An auto-placed text is widened to the window's right margin, so its whole row is
			// clickable and its highlight fills the row.
			TUW_Text.m_iaDW[t] = TUW_Text.m_iaX[t] >= 0 ? f.stringWidth(TUW_Text.m_sa[t]) : w - x - m;
			TUW_Text.m_iaDH[t] = lh;
			// A text background is painted only when it differs from the window's, which is the
			// case for a row whose colours setPos swapped.
			if (TUW_Text.m_iaBC[t] >= 0 && TUW_Text.m_iaBC[t] != bc)
			{
				g.setColor(TUW_Text.m_iaBC[t]);
				g.fillRect(TUW_Text.m_iaDX[t], TUW_Text.m_iaDY[t], TUW_Text.m_iaDW[t], lh);
			}
			if (TUW_Text.m_iaFC[t] >= 0)
			{
				g.setColor(TUW_Text.m_iaFC[t]);
				g.drawString(TUW_Text.m_sa[t], TUW_Text.m_iaDX[t], TUW_Text.m_iaDY[t]);
			}
		}
		g.setColor(TUWnd2.m_tug.m_iColor);
		if (TUWnd2.m_ia2Rect.Length < TUWnd.m_iCount)
		{
			Array.Resize(ref TUWnd2.m_ia2Rect, TUWnd.m_iCount);
		}
		// Entries are {frame, x, y, w, h}; hit and isDrawn read them in that layout.
		TUWnd2.m_ia2Rect[wnd] = new int[] { TUWnd2.m_iFrame, wx, wy, w, h };
		TUWnd2.m_lDrawn.Add(wnd);
	}
	
	public static void setPos(int wnd, int row)
	{
		for (int i = 0; i < TUWnd.getTextCount(wnd); i++)
		{
			// Every row still marked as swapped is swapped back first, so only the new row ends up
			// highlighted.
			if (TUW_Text.m_sbaSw[TUWnd.getText(wnd, i)] != 0)
			{
				TUWnd.swapTextColor(wnd, i);
			}
		}
		TUWnd2.m_ia2Pos[wnd] = row;
		TUWnd.swapTextColor(wnd, row);
	}
	
	public static void cmdDown(int wnd)
	{
		int n = TUWnd.getTextCount(wnd);
		if (n > 0)
		{
			// Wraps around: with 3 rows, position 2 goes to 0, and cmdUp takes 0 to (0 - 1 + 3) %
			// 3 = 2.
			TUWnd2.setPos(wnd, (TUWnd2.m_ia2Pos[wnd] + 1) % n);
		}
	}
	
	public static void cmdUp(int wnd)
	{
		int n = TUWnd.getTextCount(wnd);
		if (n > 0)
		{
			TUWnd2.setPos(wnd, (TUWnd2.m_ia2Pos[wnd] - 1 + n) % n);
		}
	}
	
	public static int cmdSet(int wnd, int y, int x)
	{
		if (TUWnd2.isDrawn(wnd))
		{
			for (int i = 0; i < TUWnd.getTextCount(wnd); i++)
			{
				int t = TUWnd.getText(wnd, i);
				// Uses the text rectangles from the last put. The current row is skipped, so a
				// click on it returns 0.
				if (i != TUWnd2.m_ia2Pos[wnd] && TUWnd2.isIn(y, x, TUW_Text.m_iaDY[t], TUW_Text.m_iaDX[t], TUW_Text.m_iaDW[t], TUW_Text.m_iaDH[t]))
				{
					TUWnd2.setPos(wnd, i);
					return 1;
				}
			}
		}
		return 0;
	}
	
	public static void beginFrame()
	{
		TUWnd2.m_iFrame++;
		TUWnd2.m_lDrawn.Clear();
	}
	
	public static int hit(int y, int x)
	{
		// Scans from the last drawn window, so the one painted on top wins where rectangles
		// overlap.
		for (int i = TUWnd2.m_lDrawn.Count - 1; i >= 0; i--)
		{
			int[] r = TUWnd2.m_ia2Rect[TUWnd2.m_lDrawn[i]];
			if (TUWnd2.isIn(y, x, r[2], r[1], r[3], r[4]))
			{
				return TUWnd2.m_lDrawn[i];
			}
		}
		return -1;
	}
	
	private static bool isDrawn(int wnd)
	{
		return wnd > 0 && wnd < TUWnd2.m_ia2Rect.Length && TUWnd2.m_ia2Rect[wnd] != null && TUWnd2.m_ia2Rect[wnd][0] == TUWnd2.m_iFrame;
	}
	
	private static bool isIn(int y, int x, int ry, int rx, int rw, int rh)
	{
		return y >= ry && y < ry + rh && x >= rx && x < rx + rw;
	}
}
