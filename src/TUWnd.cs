/*
 * Stores windows in parallel static arrays (position, size, background colour) and, for each
 * window, a list of TUW_Text indices that make up its rows. isWnd excludes window 0, so only
 * indices from 1 up to m_iCount - 1 accept texts and report rows. The row setters resolve a row to
 * its text index through getText and do nothing when it returns -1. add also grows
 * TUWnd2.m_ia2Pos, so the cursor table stays as long as the window table.
 */
using System;

public static class TUWnd
{
	public static int[] m_iaX = new int[0];
	public static int[] m_iaY = new int[0];
	public static int[] m_iaW = new int[0];
	public static int[] m_iaH = new int[0];
	public static int[] m_iaBC = new int[0];
	public static int[][] m_ia2Text = new int[0][];
	public static int m_iCount;
	private static bool isWnd(int wnd)
	{
		return wnd > 0 && wnd < TUWnd.m_iCount;
	}
	
	public static int getText(int wnd, int row)
	{
		if (row < 0 || row >= TUWnd.getTextCount(wnd))
		{
			return -1;
		}
		return TUWnd.m_ia2Text[wnd][row];
	}
	
	public static void swapTextColor(int wnd, int row)
	{
		TUW_Text.swapColor(TUWnd.getText(wnd, row));
	}
	
	public static void setTextFC(int wnd, int row, int rgb)
	{
		int t = TUWnd.getText(wnd, row);
		if (t >= 0)
		{
			TUW_Text.m_iaFC[t] = rgb;
		}
	}
	
	public static void setTextX(int wnd, int row, int x)
	{
		int t = TUWnd.getText(wnd, row);
		if (t >= 0)
		{
			TUW_Text.m_iaX[t] = x;
		}
	}
	
	public static void setString(int wnd, int row, J_String s)
	{
		if (!TUWnd.isWnd(wnd) || row < 0)
		{
			return;
		}
		// Rows up to the requested one are created as empty strings first. For example,
		// setString(w, 3, s) on a window with one row adds rows 1 to 3 and writes s into row 3.
		TUWnd.setTextCount(wnd, Math.Max(row + 1, TUWnd.getTextCount(wnd)));
		TUW_Text.m_sa[TUWnd.getText(wnd, row)] = s;
	}
	
	public static void setStringAutoWidth(int wnd, int row, J_String s)
	{
		TUWnd.setString(wnd, row, s);
		if (TUWnd.isWnd(wnd))
		{
			// A width of 0 lets TUWnd2.put size the window from its texts.
			TUWnd.m_iaW[wnd] = 0;
		}
	}
	
	public static int add(int x, int y, int w, int h, int bc)
	{
		int n = TUWnd.m_iCount++;
		Array.Resize(ref TUWnd.m_iaX, n + 1);
		Array.Resize(ref TUWnd.m_iaY, n + 1);
		Array.Resize(ref TUWnd.m_iaW, n + 1);
		Array.Resize(ref TUWnd.m_iaH, n + 1);
		Array.Resize(ref TUWnd.m_iaBC, n + 1);
		Array.Resize(ref TUWnd.m_ia2Text, n + 1);
		Array.Resize(ref TUWnd2.m_ia2Pos, n + 1);
		TUWnd.m_iaX[n] = x;
		TUWnd.m_iaY[n] = y;
		TUWnd.m_iaW[n] = w;
		TUWnd.m_iaH[n] = h;
		TUWnd.m_iaBC[n] = bc;
		TUWnd.m_ia2Text[n] = new int[0];
		return n;
	}
	
	public static int addText(int wnd, J_String s)
	{
		return TUWnd.addText(wnd, s, -1, -1);
	}
	
	public static int addText(int wnd, J_String s, int x, int y)
	{
		if (!TUWnd.isWnd(wnd))
		{
			return -1;
		}
		int n = TUWnd.m_ia2Text[wnd].Length;
		Array.Resize(ref TUWnd.m_ia2Text[wnd], n + 1);
		// Each new text starts with a fixed foreground of 0xFFFFFF and the window's background
		// colour. The returned value is the row number, not the TUW_Text index.
		TUWnd.m_ia2Text[wnd][n] = TUW_Text.add(s, x, y, 0xFFFFFF, TUWnd.m_iaBC[wnd]);
		return n;
	}
	
	public static void setTextY(int wnd, int row, int y)
	{
		int t = TUWnd.getText(wnd, row);
		if (t >= 0)
		{
			TUW_Text.m_iaY[t] = y;
		}
	}
	
	public static int getTextCount(int wnd)
	{
		return TUWnd.isWnd(wnd) ? TUWnd.m_ia2Text[wnd].Length : 0;
	}
	
	public static void setTextCount(int wnd, int n)
	{
		while (TUWnd.isWnd(wnd) && TUWnd.getTextCount(wnd) < n)
		{
			TUWnd.addText(wnd, new J_String());
		}
		if (TUWnd.getTextCount(wnd) > n)
		{
			// Shrinking only shortens this window's index list; the dropped TUW_Text entries stay
			// in the text arrays.
			Array.Resize(ref TUWnd.m_ia2Text[wnd], n);
		}
	}
	
	internal static void clear()
	{
		TUWnd.m_iaX = new int[0];
		TUWnd.m_iaY = new int[0];
		TUWnd.m_iaW = new int[0];
		TUWnd.m_iaH = new int[0];
		TUWnd.m_iaBC = new int[0];
		TUWnd.m_ia2Text = new int[0][];
		TUWnd.m_iCount = 0;
	}
}
