/*
 * Base for the drawing surface: keeps the size set by the host, key state as bit masks, and two
 * callbacks the host can attach for repaints and text input. Subclasses override paint, tick and
 * processIMEEvent.
 */
using System;

public class Canvas
{
	public Graphics m_g = new Graphics();
	public Graphics m_gl = new Graphics();
	public Action m_evRepaint;
	public Action<J_String> m_evIME;
	public int m_bRepaintReq;
	private int m_iCvW;
	private int m_iCvH;
	private int m_iKeyHeld;
	private int m_iKeyLatch;
	public virtual unsafe void processIMEEvent(sbyte* s) { }
	public virtual void paint(Graphics g) { }
	public virtual void tick(int ms) { }
	public int getWidth()
	{
		return this.m_iCvW;
	}
	
	public int getHeight()
	{
		return this.m_iCvH;
	}
	
	/// <summary>
	/// OR-ing in the latch lets a key pressed and released between two polls still show once; the
	/// latch is cleared on every read.
	/// </summary>
	public int getKeypadState()
	{
		int r = this.m_iKeyHeld | this.m_iKeyLatch;
		this.m_iKeyLatch = 0;
		return r;
	}
	
	/// <summary>
	/// The flag is set even when no repaint handler is attached.
	/// </summary>
	public void repaint()
	{
		this.m_bRepaintReq = 1;
		this.m_evRepaint?.Invoke();
	}
	
	public void setSize(int w, int h)
	{
		this.m_iCvW = w;
		this.m_iCvH = h;
	}
	
	public void keyDown(int bit)
	{
		this.m_iKeyHeld |= 1 << bit;
		this.m_iKeyLatch |= 1 << bit;
	}
	
	public void keyUp(int bit)
	{
		this.m_iKeyHeld &= ~(1 << bit);
	}
	
	public void clearKeys()
	{
		this.m_iKeyHeld = 0;
		this.m_iKeyLatch = 0;
	}
	
	public void imeOn(J_String init)
	{
		this.m_evIME?.Invoke(init);
	}
}
