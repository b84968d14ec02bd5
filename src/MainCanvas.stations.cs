using System;

partial class MainCanvas
{
	public void putDiaData(sbyte[] data, int off)
	{
		int dx = this.m_iDiaSizeX;
		int dy = this.m_iDiaSizeY;
		int x0 = TUWnd.m_iaX[this.m_iWndDiaM] + dx * 3;
		int y0 = TUWnd.m_iaY[this.m_iWndDiaM] + this.getFontSize() + dy + dy / 2;
		int[] pal = { 16777215, 16746496, 52292, 3381759, 10066329, 16777215, 16777215, 16777215 };
		int t;
		for (int f = 0; f < 144; f = t + 1)
		{
			int v = data[off + f];
			for (t = f; t < 143 && data[off + t + 1] == v; t++)
			{
			}
			if (v != 0)
			{
				this.m_tug.setColor(pal[v & 7]);
				this.putDiaData_plan(y0, x0, f, t);
			}
		}
		int p = this.m_iDiaPos;
		this.m_tug.setColor(16777215);
		this.m_tug.m_g.drawRect(x0 + p % 144 % 72 * dx, y0 + p % 144 / 72 * 10 * dy, dx, 3 * dy);
		this.m_tug.setColor(16776960);
		for (int s = this.m_iDiaPF; s >= 0 && s <= p; )
		{
			int q = s % 144;
			int e = Math.Min(q + p - s, q / 72 * 72 + 71);
			this.m_tug.m_g.drawRect(x0 + q % 72 * dx, y0 + q / 72 * 10 * dy, (e - q + 1) * dx, 3 * dy);
			s += e - q + 1;
		}
	}
	
	public J_String getStationName(int my, int mx)
	{
		return Station.getName(Station.searchIndex_myx(my, mx));
	}
	
	public void putStationState(int iWnd)
	{
		int st = (iWnd == this.m_iWndStationNameS) ? (int)Form.m_st[this.m_iIdx] : this.searchStationIndex();
		TUWnd.setString(iWnd, 0, Station.getName(st));
		if (iWnd == this.m_iWndStationName)
		{
			string[] a = { "Month", "Last month", "Homes", "Offices" };
			int[] v = (st < 0) ? new int[4] : new int[] { Station.m_PTM[st], Station.m_PLM[st], Station.m_PDH[st], Station.m_PDO[st] };
			for (int i = 0; i < 4; i++)
			{
				TUWnd.setString(this.m_iWndStationState, i, new J_String(a[i] + " " + v[i]));
			}
		}
	}
	
	static string hm(int ms)
	{
		return ms / 3600000 + ":" + (ms / 60000 % 60).ToString("00");
	}
	
	public void putFormState(int iWnd)
	{
		int fo = this.m_iIdx;
		int n = Form.m_ari[fo];
		long a = Form.m_arp[fo];
		TUWnd.setString(iWnd, 0, new J_String(FoBuild.getFormTotalLength(fo) / 100 + "m"));
		TUWnd.setString(iWnd, 1, new J_String(n < 0 ? "-" : "Train " + (n + 1)));
		TUWnd.setString(iWnd, 2, new J_String(n < 0 ? "-" : hm((int)(a >> 32)) + "-" + ((int)a == 0 ? "" : hm((int)a))));
	}
}
