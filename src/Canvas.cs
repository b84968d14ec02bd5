using System;

public class Canvas
{
	public Graphics m_g = new Graphics();
	public Graphics m_gl = new Graphics();
	public Action m_evRepaint;
	public Action<J_String> m_evIME;
	public int m_bRepaintReq;
	public virtual unsafe void processIMEEvent(sbyte* s) { }
	public virtual void paint(Graphics g) { }
	public virtual void tick(int ms) { }
	public int getWidth()
	{
		throw new NotImplementedException();
	}
	
	public int getHeight()
	{
		throw new NotImplementedException();
	}
	
	public int getKeypadState()
	{
		throw new NotImplementedException();
	}
	
	public void repaint()
	{
		throw new NotImplementedException();
	}
	
	public void setSize(int w, int h)
	{
		throw new NotImplementedException();
	}
	
	public void keyDown(int bit)
	{
		throw new NotImplementedException();
	}
	
	public void keyUp(int bit)
	{
		throw new NotImplementedException();
	}
	
	public void clearKeys()
	{
		throw new NotImplementedException();
	}
	
	public void imeOn(J_String init)
	{
		throw new NotImplementedException();
	}
}
