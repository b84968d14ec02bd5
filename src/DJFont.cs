/*
 * Picks a font height from the screen size in m_iScr for three size classes and supplies a
 * matching monospace system font, which Graphics.drawString draws with.
 */
using System;
using System.Drawing;

public class DJFont
{
	public static int m_iScr;
	private int m_iH;
	private System.Drawing.Font m_font;
	public static DJFont getFont(int n)
	{
		DJFont f = new DJFont();
		// m_iScr = 720 gives 24 for size 3, 20 for size 2 and 16 otherwise; each result is clamped
		// to its range.
		if (n == 3)
		{
			f.m_iH = Math.Min(Math.Max(DJFont.m_iScr / 30, 12), 32);
		}
		else if (n == 2)
		{
			f.m_iH = Math.Min(Math.Max(DJFont.m_iScr / 36, 11), 26);
		}
		else
		{
			f.m_iH = Math.Min(Math.Max(DJFont.m_iScr / 45, 10), 20);
		}
		return f;
	}
	
	public int getHeight()
	{
		return this.m_iH;
	}
	
	public int stringWidth(J_String s)
	{
		// Half the height per encoded byte, the same step drawString moves by.
		return s.getBytes().Length * this.m_iH / 2;
	}
	
	internal System.Drawing.Font getSysFont()
	{
		if (this.m_font == null)
		{
			this.m_font = new System.Drawing.Font(FontFamily.GenericMonospace, this.m_iH * 4 / 5f, GraphicsUnit.Pixel);
		}
		return this.m_font;
	}
}
