/*
 * Draws through a Graphics wrapper and remembers the current color, so drawStringBox can restore
 * it after switching colors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

public class TUGrph
{
	public Graphics m_g = new Graphics();
	public DJFont m_font;
	public int m_iColor;
	public void setColor(int rgb)
	{
		this.m_iColor = rgb;
		this.m_g.setColor(rgb);
	}
	
	public void setFont(DJFont f)
	{
		this.m_font = f;
		this.m_g.setFont(f);
	}
	
	public void drawStringBox(J_String s, int x, int y, int w, int h, int fc, int bc)
	{
		// A negative color skips that layer. The background is clipped to w by h, but the text is
		// not.
		if (bc >= 0)
		{
			this.m_g.setColor(bc);
			this.m_g.fillRect(x, y, Math.Min(this.m_font.stringWidth(s), w), Math.Min(this.m_font.getHeight(), h));
		}
		if (fc >= 0)
		{
			this.m_g.setColor(fc);
			this.m_g.drawString(s, x, y);
		}
		this.m_g.setColor(this.m_iColor);
	}
	
	public void drawLineD(int x1, int y1, int x2, int y2, int w)
	{
		// Widths of 1 or less, or a wrapper without a System.Drawing surface, fall back to a plain
		// line. Thicker lines get round caps.
		if (w <= 1 || this.m_g.m_gr == null)
		{
			this.m_g.drawLine(x1, y1, x2, y2);
			return;
		}
		using (Pen p = new Pen(this.m_g.getColor(), w))
		{
			p.StartCap = LineCap.Round;
			p.EndCap = LineCap.Round;
			this.m_g.m_gr.DrawLine(p, x1, y1, x2, y2);
		}
	}
}
