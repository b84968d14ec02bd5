using System;

partial class MainCanvas
{
	// a box of 5 quads (4 walls + roof) in the order and winding of type 11's first five; half-sizes a, b, height z
	public int[] createBox(int a, int b, int z)
	{
		int[] g = new int[]
		{
			1, -1, 1, -1, -1, 1, -1, -1, 0, 1, -1, 0,
			-1, -1, 1, -1, 1, 1, -1, 1, 0, -1, -1, 0,
			-1, 1, 1, 1, 1, 1, 1, 1, 0, -1, 1, 0,
			1, 1, 1, 1, -1, 1, 1, -1, 0, 1, 1, 0,
			-1, 1, 1, -1, -1, 1, 1, -1, 1, 1, 1, 1
		};
		int[] ia = new int[65];
		for (int i = 0, j = 0; i < 65; i++)
		{
			if (i % 13 == 0)
			{
				ia[i] = 4;
				continue;
			}
			ia[i] = g[j] * (j % 3 == 0 ? a : (j % 3 == 1 ? b : z));
			j++;
		}
		return ia;
	}
	
	public Primitive createPrimitive(int t, int p)
	{
		int s = 45;
		int z = 20;
		if (t >= 9 && t <= 20)
		{
			s = 40;
			z = 20 + 8 * (t - 9);
		}
		else if (t >= 21 && t <= 32)
		{
			s = 46;
			z = 40 + 24 * (t - 21);
		}
		return this.createPrimitive(this.createBox(s, s, z), p);
	}
	
	// the building models (types 9..32 at t - 9) and the car, made once
	public void createModel3D()
	{
		if (this.m_modelBuilding != null)
		{
			return;
		}
		this.m_modelBuilding = new Model[24];
		for (int t = 9; t <= 32; t++)
		{
			Model m = new Model();
			m.m_prTN = this.createPrimitive(t, 3, 0);
			m.m_prTP = this.createPrimitive(t, 3, 512);
			m.m_prQN = this.createPrimitive(t, 4, 0);
			m.m_prQP = this.createPrimitive(t, 4, 512);
			this.m_modelBuilding[t - 9] = m;
		}
		this.m_prTrain1 = this.createPrimitive(this.createBox(10, 2, 4), 4);
	}
	
	public unsafe void putMap3D()
	{
		this.createModel3D();
		Module1.wglMakeCurrent(this.m_gl.m_hDC, Module1.g_hRC);
		int y = (int)(this.m_la[11] / 1000L);
		int x = (int)(this.m_la[12] / 1000L);
		Renderer.begin(this.m_g, this.getWidth(), this.getHeight(), (int)this.m_sba[5], y + (int)this.get3DPosY(), x + (int)this.get3DPosX(), y, x);
		int my = y / 100;
		int mx = x / 100;
		for (int i = my - 16; i <= my + 16; i++)
		{
			for (int j = mx - 16; j <= mx + 16; j++)
			{
				int t = this.getMapTyp(i, j);
				if (t >= 9 && t <= 32)
				{
					Renderer.putModel(this.m_modelBuilding[t - 9], i * 100 + 50, j * 100 + 50);
				}
			}
		}
		for (int n = 0; n < Train.size(); n++)
		{
			if (Train.isArrange(n) == 0)
			{
				continue;
			}
			this.setPrimitiveTrainClr(Train.m_Clr[n]);
			for (int c = 0; c < Train.m_rc[n]; c++)
			{
				Renderer.putCar(this.m_prTrain1, Train.getRCY(n, c), Train.getRCX(n, c));
			}
		}
		this.m_bPutRail3D = 0;
	}
}
