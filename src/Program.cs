/*
 * Hosts the canvas in a WinForms window. Keys map to keypad bit numbers that go to keyDown and
 * keyUp. Mouse handlers write press, position, wheel and click state into canvas fields. A 33 ms
 * timer passes the elapsed milliseconds to the canvas, then clears the one-tick mouse flags and
 * invalidates the window when the canvas asks for a repaint. Painting renders into a bitmap that
 * is rebuilt on every resize and then copied to the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// The window: one MainCanvas drawn on a back buffer, fed with keys, mouse and a timer.
class Program : System.Windows.Forms.Form
{
	MainCanvas cv = new MainCanvas();
	Bitmap m_bmp;
	Graphics m_G;
	System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
	/// <summary>
	/// Time of the previous tick, used to measure the gap handed to the canvas.
	/// </summary>
	uint m_dwLast;
	
	[STAThread]
	static void Main()
	{
		Application.Run(new Program());
	}
	
	Program()
	{
		this.Text = "Railway";
		this.ClientSize = new Size(640, 480);
		this.MinimumSize = new Size(240, 240);
		this.KeyPreview = true;
		this.cv.initKey();
		// BeginInvoke queues ime on the UI message loop, so the dialog opens after the current
		// handler returns rather than inside the canvas call.
		this.cv.m_evIME = s => this.BeginInvoke(() => this.ime(s));
		// The canvas gets its size, graphics and fonts before start runs.
		this.resize();
		this.cv.start();
		// Seeded here so the first tick measures from construction, not from zero.
		this.m_dwLast = Module1.timeGetTime();
		this.m_timer.Interval = 33;
		this.m_timer.Tick += (o, e) => this.tick();
		this.m_timer.Start();
	}
	
	void resize()
	{
		int w = this.ClientSize.Width, h = this.ClientSize.Height;
		// A minimized window reports a zero client size, and a Bitmap cannot be created with a
		// zero dimension.
		if (w <= 0 || h <= 0)
		{
			return;
		}
		// The old bitmap and graphics are disposed only after the canvas has been pointed at the
		// new ones.
		Bitmap b = this.m_bmp;
		Graphics g = this.m_G;
		this.m_bmp = new Bitmap(w, h);
		this.m_G = new Graphics(System.Drawing.Graphics.FromImage(this.m_bmp));
		this.cv.setSize(w, h);
		// The canvas and its m_tug helper draw through the same wrapper.
		this.cv.m_g = this.cv.m_tug.m_g = this.m_G;
		this.cv.initFont();
		if (this.cv.m_swa[0] > 0)
		{
			this.cv.renewBlockSize(0);
		}
		g?.m_gr.Dispose();
		b?.Dispose();
		this.Invalidate();
	}
	
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		this.resize();
	}
	
	void tick()
	{
		uint t = Module1.timeGetTime();
		// The unsigned subtraction still gives the right gap when timeGetTime wraps. The 1000 cap
		// turns, for example, a 5000 ms stall into a single 1000 ms step.
		int ms = (int)Math.Min(t - this.m_dwLast, 1000u);
		this.m_dwLast = t;
		this.cv.m_scanKey(ms);
		this.cv.tick(ms);
		// -1 (released during the last tick) becomes 0, and a held button counts ticks up to
		// 30000. A press of 1 reads 2 after its first tick, so the canvas sees -1 for exactly one
		// tick.
		this.cv.m_iMouseL = this.cv.m_iMouseL == -1 ? 0 : this.cv.m_iMouseL > 0 ? Math.Min(this.cv.m_iMouseL + 1, 30000) : 0;
		// Right click, wheel and movement are one-tick events and are reset after the canvas has
		// read them.
		this.cv.m_iMouseR = this.cv.m_iMouseWheel = this.cv.m_bMouseMove = 0;
		if (this.cv.m_bRepaintReq != 0)
		{
			this.Invalidate();
		}
	}
	
	/// <summary>
	/// Left empty so the window is not cleared before the full-size bitmap covers it.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs e)
	{
	}
	
	protected override void OnPaint(PaintEventArgs e)
	{
		if (this.m_bmp == null)
		{
			return;
		}
		// The request is cleared before painting, so a request raised during paint causes another
		// Invalidate on the next tick.
		this.cv.m_bRepaintReq = 0;
		this.cv.m_bPaint = 1;
		TUWnd2.beginFrame();
		this.cv.m_tug.setFont(this.cv.getDJFont());
		this.cv.paint(this.m_G);
		this.cv.m_dwLastRefresh = Module1.timeGetTime();
		this.cv.m_bPaint = 0;
		e.Graphics.DrawImageUnscaled(this.m_bmp, 0, 0);
	}
	
	// key -> keypad bit: 0..9 digits, 10 '*', 16..19 left/up/right/down, 20 select, 21 soft 1 (back), 22 soft 2
	static int bit(Keys k)
	{
		// Digits from both the main row and the numeric keypad map to 0..9. Unlisted keys return
		// -1.
		switch (k)
		{
		case Keys.Left:
			return 16;
		case Keys.Up:
			return 17;
		case Keys.Right:
			return 18;
		case Keys.Down:
			return 19;
		case Keys.Enter:
		case Keys.Space:
			return 20;
		case Keys.Escape:
		case Keys.Back:
			return 21;
		case Keys.Tab:
		case Keys.F1:
			return 22;
		case Keys.Multiply:
			return 10;
		}
		if (k >= Keys.D0 && k <= Keys.D9)
		{
			return k - Keys.D0;
		}
		return k >= Keys.NumPad0 && k <= Keys.NumPad9 ? k - Keys.NumPad0 : -1;
	}
	
	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// Modifiers are masked off. Returning true marks a mapped key as handled, so keys such as
		// Tab and the arrows do not move focus.
		int b = bit(keyData & Keys.KeyCode);
		if (b < 0)
		{
			return base.ProcessCmdKey(ref msg, keyData);
		}
		this.cv.keyDown(b);
		return true;
	}
	
	protected override void OnKeyDown(KeyEventArgs e)
	{
		int b = bit(e.KeyCode);
		if (b >= 0)
		{
			this.cv.keyDown(b);
		}
	}
	
	protected override void OnKeyUp(KeyEventArgs e)
	{
		int b = bit(e.KeyCode);
		if (b >= 0)
		{
			this.cv.keyUp(b);
		}
	}
	
	protected override void OnDeactivate(EventArgs e)
	{
		base.OnDeactivate(e);
		// Held keys are dropped so that a key released while another window has focus does not
		// stay down.
		this.cv.clearKeys();
	}
	
	protected override void OnMouseDown(MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			this.cv.m_iMouseR = 1;
		}
		if (e.Button != MouseButtons.Left)
		{
			return;
		}
		// The press point is stored as both the current and the press position. setMousePos snaps
		// back to it while the mouse stays within 2 px.
		this.cv.m_iMouseY = this.cv.m_iMouseLY = e.Y;
		this.cv.m_iMouseX = this.cv.m_iMouseLX = e.X;
		// m_sdwa[15] and m_sdwa[16] are copied as they stand at the moment of the press.
		this.cv.m_iMouseLRCY = this.cv.m_sdwa[15];
		this.cv.m_iMouseLRCX = this.cv.m_sdwa[16];
		this.cv.m_iMouseL = 1;
		this.cv.m_bMouseClick = 0;
		this.cv.m_bMouseMove = 1;
		this.cv.m_bCursorMap = TUWnd2.hit(e.Y, e.X) < 0 ? 1 : 0;
	}
	
	// within 2 px of the press the mouse counts as not moved (a click needs the exact press point)
	void setMousePos(MouseEventArgs e)
	{
		// For example, a press at (100,50) followed by a move to (102,49) reports (100,50), but a
		// move to (103,50) reports the real point.
		bool s = this.cv.m_iMouseL > 0 && Math.Abs(e.Y - this.cv.m_iMouseLY) <= 2 && Math.Abs(e.X - this.cv.m_iMouseLX) <= 2;
		this.cv.m_iMouseY = s ? this.cv.m_iMouseLY : e.Y;
		this.cv.m_iMouseX = s ? this.cv.m_iMouseLX : e.X;
	}
	
	protected override void OnMouseMove(MouseEventArgs e)
	{
		this.setMousePos(e);
		this.cv.m_bMouseMove = 1;
	}
	
	protected override void OnMouseUp(MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
		{
			this.setMousePos(e);
			// -1 marks the release for exactly one tick. See tick.
			this.cv.m_iMouseL = -1;
		}
	}
	
	protected override void OnMouseWheel(MouseEventArgs e)
	{
		// One notch is 120, so smaller partial deltas truncate to 0.
		this.cv.m_iMouseWheel += e.Delta / 120;
	}
	
	// text entry for the canvas (login ID and password): a small modal box, time stands still meanwhile
	unsafe void ime(J_String s)
	{
		// Ticks are paused while the modal box is open.
		this.m_timer.Stop();
		System.Windows.Forms.Form f = new System.Windows.Forms.Form();
		TextBox t = new TextBox();
		Button b = new Button();
		t.Text = s.ToString();
		t.Dock = DockStyle.Top;
		b.Text = "OK";
		b.DialogResult = DialogResult.OK;
		b.Dock = DockStyle.Bottom;
		f.Text = "Input";
		f.ClientSize = new Size(240, 56);
		f.StartPosition = FormStartPosition.CenterParent;
		f.Controls.Add(t);
		f.Controls.Add(b);
		f.AcceptButton = b;
		// Cancel sends the original text back unchanged. The copy is one byte longer so the
		// pointer passed to processIMEEvent ends in a zero byte.
		sbyte[] r = new J_String(f.ShowDialog(this) == DialogResult.OK ? t.Text : s.ToString()).getBytes(), a = new sbyte[r.Length + 1];
		Buffer.BlockCopy(r, 0, a, 0, r.Length);
		// The array is pinned so the garbage collector cannot move it during the call.
		fixed (sbyte* p = a)
		{
			this.cv.processIMEEvent(p);
		}
		f.Dispose();
		this.cv.clearKeys();
		this.Activate();
		this.Focus();
		// The clock is reset so time spent in the dialog is not fed to the canvas as one step.
		this.m_dwLast = Module1.timeGetTime();
		this.m_timer.Start();
	}
}
