/*
 * Keeps every text item of the window system in parallel static arrays indexed by item number: the
 * string, its requested position, foreground and background colours, a highlight flag, and the
 * rectangle the item last took up on screen. add appends one item to all arrays together and
 * returns its index. TUWnd stores these indices per window, and TUWnd2 fills the rectangle fields
 * while drawing. clear empties all arrays at once.
 */
using System;

public static class TUW_Text
{
	public static J_String[] m_sa = new J_String[0];
	public static int[] m_iaX = new int[0];
	public static int[] m_iaY = new int[0];
	public static int[] m_iaFC = new int[0];
	public static int[] m_iaBC = new int[0];
	public static sbyte[] m_sbaSw = new sbyte[0];
	public static int[] m_iaDX = new int[0];
	public static int[] m_iaDY = new int[0];
	public static int[] m_iaDW = new int[0];
	public static int[] m_iaDH = new int[0];
	public static int add(J_String s, int x, int y, int fc, int bc)
	{
		int n = TUW_Text.m_sa.Length;
		Array.Resize(ref TUW_Text.m_sa, n + 1);
		Array.Resize(ref TUW_Text.m_iaX, n + 1);
		Array.Resize(ref TUW_Text.m_iaY, n + 1);
		Array.Resize(ref TUW_Text.m_iaFC, n + 1);
		Array.Resize(ref TUW_Text.m_iaBC, n + 1);
		// New entries get flag 0 and a zero rectangle from the Array.Resize defaults.
		Array.Resize(ref TUW_Text.m_sbaSw, n + 1);
		Array.Resize(ref TUW_Text.m_iaDX, n + 1);
		Array.Resize(ref TUW_Text.m_iaDY, n + 1);
		Array.Resize(ref TUW_Text.m_iaDW, n + 1);
		Array.Resize(ref TUW_Text.m_iaDH, n + 1);
		TUW_Text.m_sa[n] = s;
		TUW_Text.m_iaX[n] = x;
		TUW_Text.m_iaY[n] = y;
		TUW_Text.m_iaFC[n] = fc;
		TUW_Text.m_iaBC[n] = bc;
		return n;
	}
	
	/// <summary>
	/// Exchanges the two colours and flips the flag, so two calls restore the item. An index
	/// outside the arrays, such as the -1 that TUWnd.getText returns, is ignored.
	/// </summary>
	public static void swapColor(int t)
	{
		if (t < 0 || t >= TUW_Text.m_sa.Length)
		{
			return;
		}
		int c = TUW_Text.m_iaFC[t];
		TUW_Text.m_iaFC[t] = TUW_Text.m_iaBC[t];
		TUW_Text.m_iaBC[t] = c;
		TUW_Text.m_sbaSw[t] ^= 1;
	}
	
	internal static void clear()
	{
		TUW_Text.m_sa = new J_String[0];
		TUW_Text.m_iaX = new int[0];
		TUW_Text.m_iaY = new int[0];
		TUW_Text.m_iaFC = new int[0];
		TUW_Text.m_iaBC = new int[0];
		TUW_Text.m_sbaSw = new sbyte[0];
		TUW_Text.m_iaDX = new int[0];
		TUW_Text.m_iaDY = new int[0];
		TUW_Text.m_iaDW = new int[0];
		TUW_Text.m_iaDH = new int[0];
	}
}
