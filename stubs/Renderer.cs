// Stands in for the OpenGL renderer of the original program: it fills the view with the ground colour, draws
// nothing else, and keeps what it was handed (camera, building models, cars and their colours).
using System.Collections.Generic;

public static class Renderer
{
	public static int m_iView, m_iEY, m_iEX, m_iY, m_iX;
	public static List<Model> m_models = new List<Model>();
	public static List<int> m_carClr = new List<int>();
	
	public static void begin(Graphics g, int w, int h, int view, int ey, int ex, int y, int x)
	{
		m_iView = view;
		m_iEY = ey;
		m_iEX = ex;
		m_iY = y;
		m_iX = x;
		m_models.Clear();
		m_carClr.Clear();
		g.setColor(0x558833);
		g.fillRect(0, 0, w, h);
	}
	
	public static void putModel(Model m, int y, int x)
	{
		m_models.Add(m);
	}
	
	public static void putCar(Primitive p, int y, int x)
	{
		m_carClr.Add(p.getColorArray()[0]);
	}
}
