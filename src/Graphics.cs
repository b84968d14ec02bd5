/*
 * Wraps a System.Drawing surface behind integer drawing calls that use one current 24-bit colour
 * and a DJFont. With no surface, as after the parameterless constructor, fills, lines, polygons
 * and strings draw nothing. Outlines and axis-aligned lines are built from one-pixel filled
 * rectangles so their end pixels are included.
 */
using System;
using System.Drawing;

public class Graphics
{
	public unsafe HDC__* m_hDC;
	public System.Drawing.Graphics m_gr;
	private int m_iRGB;
	private DJFont m_font;
	public Graphics() { }
	public Graphics(System.Drawing.Graphics g)
	{
		this.m_gr = g;
		g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
	}
	
	internal Color getColor()
	{
		// Forces full opacity: 0xFF0000 becomes 0xFFFF0000.
		return Color.FromArgb(-16777216 | this.m_iRGB);
	}
	
	public void setColor(int rgb)
	{
		this.m_iRGB = rgb & 0xFFFFFF;
	}
	
	public void setFont(DJFont f)
	{
		this.m_font = f;
	}
	
	public void fillRect(int x, int y, int w, int h)
	{
		if (this.m_gr == null || w <= 0 || h <= 0)
		{
			return;
		}
		using (SolidBrush b = new SolidBrush(this.getColor()))
		{
			this.m_gr.FillRectangle(b, x, y, w, h);
		}
	}
	
	public void drawRect(int x, int y, int w, int h)
	{
		if (w < 0 || h < 0)
		{
			return;
		}
		// The outline covers w + 1 by h + 1 pixels: drawRect(0, 0, 2, 2) marks columns and rows 0
		// to 2.
		this.fillRect(x, y, w + 1, 1);
		this.fillRect(x, y + h, w + 1, 1);
		this.fillRect(x, y, 1, h + 1);
		this.fillRect(x + w, y, 1, h + 1);
	}
	
	public void drawLine(int x1, int y1, int x2, int y2)
	{
		if (x1 == x2 || y1 == y2)
		{
			// A horizontal or vertical line becomes a fill that includes both ends; (5, 3) to (1,
			// 3) fills x 1 to 5 on row 3.
			this.fillRect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1) + 1, Math.Abs(y2 - y1) + 1);
		}
		else if (this.m_gr != null)
		{
			using (Pen p = new Pen(this.getColor()))
			{
				this.m_gr.DrawLine(p, x1, y1, x2, y2);
			}
		}
	}
	
	public void fillPolygon(int[] xs, int[] ys, int n)
	{
		if (this.m_gr == null || n < 3)
		{
			return;
		}
		Point[] pa = new Point[n];
		for (int i = 0; i < n; i++)
		{
			pa[i] = new Point(xs[i], ys[i]);
		}
		using (SolidBrush b = new SolidBrush(this.getColor()))
		{
			this.m_gr.FillPolygon(b, pa);
		}
	}
	
	public void drawString(J_String s, int x, int y)
	{
		if (this.m_gr == null || this.m_font == null)
		{
			return;
		}
		byte[] a = (byte[])(Array)s.getBytes();
		int h = this.m_font.getHeight();
		using (SolidBrush b = new SolidBrush(this.getColor()))
		{
			int i = 0;
			while (i < a.Length)
			{
				// Shift JIS lead bytes start a two-byte character when a second byte follows; each
				// character is drawn at x plus half the font height per preceding byte, matching
				// DJFont.stringWidth.
				int n = (i + 1 < a.Length && ((a[i] >= 0x81 && a[i] <= 0x9F) || a[i] >= 0xE0)) ? 2 : 1;
				this.m_gr.DrawString(J_String.m_enc.GetString(a, i, n), this.m_font.getSysFont(), b, x + i * h / 2, y, StringFormat.GenericTypographic);
				i += n;
			}
		}
	}
}
