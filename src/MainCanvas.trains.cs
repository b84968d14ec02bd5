using System;

partial class MainCanvas
{
	public int takeTrain_main(int by, int bx, int l, int t)
	{
		return Block.takeOut(by, bx, t, l);
	}
	
	public void putTrainRS(int n)
	{
		this.m_tug.setColor(Train.m_Clr[n]);
		int w = Math.Max(3, this.m_iBlockSize * 2 / 5);
		for (int c = 0; c < Train.m_rc[n]; c++)
		{
			int ay = Train.getRY(n, c), ax = Train.getRX(n, c), dy = (Train.getRY(n, c + 1) - ay) / 20, dx = (Train.getRX(n, c + 1) - ax) / 20;
			this.m_tug.drawLineD(this.getSXfromRX(ax + dx), this.getPYfromRY(ay + dy), this.getSXfromRX(ax + dx * 19), this.getPYfromRY(ay + dy * 19), w);
		}
		this.m_tug.setColor(16777215);
		this.m_tug.m_g.fillRect(this.getSXfromRX(Train.getRX(n, 0)) - 1, this.getPYfromRY(Train.getRY(n, 0)) - 1, 3, 3);
	}
	
	public void putTrainList()
	{
		for (int c = 0; TUWnd.getText(this.m_iWndTrainList, c) != -1; c++)
		{
			int k = this.m_iTrainS + c;
			string s = (k + 1).ToString("D2") + " ---";
			if (k < Train.size() && Train.m_n[k] >= 0)
			{
				s = s.Substring(0, 3) + "T" + Train.m_Typ[k] + " x" + Train.m_rc[k] + " " + (Train.isArrange(k) == 0 ? "not placed" : Train.m_SP[k] < 0 && Train.m_NF[k] >= 0 ? Station.getName(Form.m_st[Train.m_NF[k]]).ToString() : Train.m_SP[k] * 9 / 2500 + "km/h");
			}
			TUWnd.setString(this.m_iWndTrainList, c, new J_String(s));
		}
	}
}
