/*
 * Tests a three-row menu built through TUWnd and TUWnd2, driven by keys and by the mouse. menu()
 * creates the window with the rows Rail, Land and Station and puts the cursor on row 0. press()
 * feeds one key bit and returns what checkWndKey gives. The tests check cursor moves, row
 * switches, the OK and back results, drawn pixels, and mouse hits that count only for the last
 * drawn frame.
 */
using System;
using System.Drawing;
using Xunit;

public class PortTests
{
	static int menu()
	{
		int w = TUWnd.add(10, 10, 0, 0, 0x000066);
		foreach (string s in new[] { "Rail", "Land", "Station" })
		{
			TUWnd.addText(w, new J_String(s));
		}
		TUWnd2.setPos(w, 0);
		return w;
	}
	
	/// <summary>
	/// Both keyDown and keyUp come before the first scan, so checkWndKey sees one tap of bit. Its
	/// value is passed back, and it is 0 while the cursor only moves.
	/// </summary>
	static int press(MainCanvas cv, int w, int bit)
	{
		cv.keyDown(bit);
		cv.keyUp(bit);
		cv.m_scanKey(30);
		int r = cv.checkWndKey(w);
		cv.m_scanKey(30);
		return r;
	}
	
	[Fact]
	public void MenuWalkedByKeys()
	{
		MainCanvas cv = Fixture.canvas();
		int w = menu();
		// Bit 19 moves down and bit 17 moves up, wrapping at both ends. From row 0 the cursor goes
		// 19 to 1, 17 to 0, 17 wrapping to 2, 19 wrapping to 0, then 19 to 1.
		int[] rows = { 1, 0, 2, 0, 1 };
		int[] bits = { 19, 17, 17, 19, 19 };
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(0, press(cv, w, bits[i]));
			Assert.Equal(rows[i], TUWnd2.m_ia2Pos[w]);
		}
		// After the walk only row 1, where the cursor rests, has its switch byte set.
		Assert.Equal(new sbyte[] { 0, 1, 0 }, Array.ConvertAll(TUWnd.m_ia2Text[w], t => TUW_Text.m_sbaSw[t]));
		// With row 1 current, bit 20 returns 2 and bit 21 returns -2.
		Assert.Equal(2, press(cv, w, 20));
		Assert.Equal(-2, press(cv, w, 21));
	}
	
	[Fact]
	public void PutDrawsBarAndMouseHitsLastFrame()
	{
		MainCanvas cv = Fixture.canvas();
		Bitmap bmp = Fixture.surface(cv);
		cv.m_tug.setFont(cv.m_fontM);
		int w = menu();
		TUWnd2.setPos(w, 1);
		TUWnd2.beginFrame();
		TUWnd2.put(w);
		// font 16 px, margin 4: row r spans y 14+16r.., bar 56 px wide from x 14
		Assert.Equal(0x888888, bmp.GetPixel(10, 10).ToArgb() & 0xFFFFFF);
		Assert.Equal(0x000066, bmp.GetPixel(64, 22).ToArgb() & 0xFFFFFF);
		Assert.Equal(0xFFFFFF, bmp.GetPixel(64, 38).ToArgb() & 0xFFFFFF);
		Assert.Equal(0x000066, bmp.GetPixel(71, 38).ToArgb() & 0xFFFFFF);
		// hit and cmdSet use the rectangles stored by the put above, so the point (54,20) belongs
		// to w and cmdSet moves the cursor to 2.
		Assert.Equal(w, TUWnd2.hit(54, 20));
		Assert.Equal(1, TUWnd2.cmdSet(w, 54, 20));
		Assert.Equal(2, TUWnd2.m_ia2Pos[w]);
		// A new beginFrame drops the rectangles of the previous put, so hit gives -1 and cmdSet
		// leaves the position at 2.
		TUWnd2.beginFrame();
		Assert.Equal(0, TUWnd2.cmdSet(w, 22, 20));
		Assert.Equal(-1, TUWnd2.hit(54, 20));
		Assert.Equal(2, TUWnd2.m_ia2Pos[w]);
	}
}
