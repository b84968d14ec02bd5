/*
 * Tests buying, placing, running and selling trains on maps from Fixture.map with 2^40 in funds.
 * game() lays ground rails from groups of four numbers. train() fills the canvas fields that
 * buyTrain reads, buys, then arranges the train with its tail at (y,x) facing (vy,vx). run() calls
 * nextFrame(100) until the condition holds or the frame limit runs out. All the helpers share the
 * static cv, so every test calls game() first.
 */
using System;
using System.Drawing;
using Xunit;

public class TrainTests
{
	static MainCanvas cv;
	
	// a game with ground rails {fy,fx,ty,tx,...}
	static void game(params int[] r)
	{
		cv = Fixture.map(1L << 40);
		for (int i = 0; i < r.Length; i += 4)
		{
			Fixture.lay(cv, 0, r[i], r[i + 1], r[i + 2], r[i + 3]);
		}
	}
	
	// buy into list row n, place the tail at (y,x) facing (vy,vx)
	static int train(int n, int typ, int cars, int y, int x, int vy, int vx)
	{
		// buyTrain takes the list row from m_iTrainS and m_iTrainC, the type from m_iBuyTrain, and
		// the car count less one from m_iBuyTrainCom.
		cv.m_iTrainS = 0;
		cv.m_iTrainC = n;
		cv.m_iBuyTrain = typ;
		cv.m_iBuyTrainCom = cars - 1;
		cv.BuyTrainClr[typ] = 0xFF0000;
		cv.buyTrain();
		Train.arrange(n, 0, y, x, vy, vx);
		return n;
	}
	
	static void run(Func<bool> f, int n = 9000)
	{
		for (int i = 0; i < n && !f(); i++)
		{
			cv.m_dwLastRefresh = Module1.timeGetTime();
			cv.nextFrame(100);
		}
	}
	
	static int form(int y, int fx, int tx)
	{
		int b = cv.constructFoBuild(0, y, fx, 0, y, tx);
		return FoBuild.m_fo[b];
	}
	
	static string line(int r)
	{
		return TUW_Text.m_sa[TUWnd.getText(cv.m_iWndTrainList, r)].ToString();
	}
	
	[Fact]
	public void BuyListScrollAndSell()
	{
		game();
		cv.m_iWndTrainList = TUWnd.add(0, 0, 99, 99, 0);
		for (int i = 0; i < 5; i++)
		{
			TUWnd.addText(cv.m_iWndTrainList, new J_String(""));
		}
		long f = cv.m_la[1];
		int cost = cv.getCostTrain(3, 2);
		train(2, 3, 2, 0, 0, 0, 1);
		// The price for type 3 with 2 cars is taken from m_la[1] and added to m_la[3].
		Assert.Equal(f - cost, cv.m_la[1]);
		Assert.Equal(cost, cv.m_la[3]);
		// a row in use takes no train and no money
		Assert.Equal(0, cv.buyTrain());
		Assert.Equal(f - cost, cv.m_la[1]);
		Assert.Equal(cost, cv.m_la[3]);
		// Each list line shows the row number counted from 1 in two digits, the type, the car
		// count and the place state. An empty row shows ---.
		cv.putTrainList();
		Assert.Equal("03 T3 x2 not placed", line(2));
		Assert.Equal("02 ---", line(1));
		// Holding key bit 1 for 60 checks scrolls to the last row, so m_iTrainS plus m_iTrainC
		// reaches 49 and the bottom line reads 50.
		MainCanvas.m_sbaKey[1] = 1;
		for (int i = 0; i < 60; i++)
		{
			cv.checkTrainListKey();
		}
		MainCanvas.m_sbaKey[1] = 0;
		Assert.Equal(49, cv.m_iTrainS + cv.m_iTrainC);
		Assert.Equal("50 ---", line(4));
		cv.sellTrain(2);
		// Selling refunds cost * 8 / 10 with integer division.
		Assert.Equal(f - cost + cost * 8 / 10, cv.m_la[1]);
		Assert.Equal(-1, Train.m_n[2]);
		train(5, 0, 3, 0, 0, 0, 1);
		Assert.Equal(0, Train.m_rs[5]);
	}
	
	[Fact]
	public void RunsToPlatformStopsBoardsAndEarnsFare()
	{
		game(1000, 1000, 1000, 3000);
		int a = form(1000, 1200, 1400), b = form(1000, 2600, 2800);
		Block.addHP(2, 2, 10);
		Block.addOP(2, 5, 10);
		// Placing sets m_NF to the first platform. The train stops with m_SP negative and its
		// front at 1400, where a's Form records it in m_ari and m_IncomeD is negative.
		int t = train(0, 20, 2, 1000, 1000, 0, 1);
		Assert.Equal(a, Train.m_NF[t]);
		run(() => Train.m_SP[t] < 0);
		Assert.Equal(1400, Train.getRX(t, 0));
		Assert.Equal(t, Form.m_ari[a]);
		Assert.True(Train.m_IncomeD[t] < 0);
		run(() => Train.m_SP[t] >= 0);
		// 25 passengers board at a. At b they leave, which adds 25 to m_PTM of b's station and
		// gives positive income.
		Assert.Equal(25, Train.getTakeP(t));
		run(() => Train.m_SP[t] < 0);
		Assert.Equal(2800, Train.getRX(t, 0));
		Assert.Equal(b, Train.m_NF[t]);
		Assert.Equal(0, Train.getTakeP(t));
		Assert.True(cv.m_la[7] > 0 && Train.m_IncomeD[t] > 0 && cv.m_sdwa[0] > 0);
		Assert.Equal(25, Station.m_PTM[Form.m_st[b]]);
	}
	
	[Fact]
	public void FollowKeepsMapOnTrain()
	{
		game(1000, 1500, 1200, 1300, 1200, 1300, 1500, 1000, 300, 1000, 300, 1500, 300, 1500, 300, 2000);
		int fo = form(300, 1500, 1700);
		// Train 1 runs the diagonal, which has no platform, so m_bPutTrainStC stays 0. Train 0
		// runs past the platform from x 1500, and m_iPutTrainStC then holds that Form.
		int t = train(1, 0, 1, 1000, 1500, 1, -1);
		train(0, 0, 3, 300, 1000, 0, 1);
		cv.m_iTrainIdx = t;
		cv.m_iPutTrainStC = -1;
		run(() => Train.getRY(t, 0) > 1200);
		Assert.Equal(0, cv.m_bPutTrainStC);
		cv.m_iTrainIdx = 0;
		run(() => Train.getRX(0, 0) > 1500);
		Assert.Equal(fo, cv.m_iPutTrainStC);
		Bitmap bm = Fixture.surface(cv);
		// With m_bTrainLock set, putMap centres m_sdwa[15]/m_sdwa[16] on train 0's first car. The
		// second car's centre is drawn in the red given at purchase.
		cv.m_bTrainLock = 1;
		cv.renewBlockSize(0);
		cv.putMap(cv.m_g);
		Assert.Equal(Train.getRCX(0, 0), cv.m_sdwa[16]);
		Assert.Equal(Train.getRCY(0, 0), cv.m_sdwa[15]);
		Assert.Equal(Color.Red.ToArgb(), bm.GetPixel(cv.getSXfromRX(Train.getRCX(0, 1)), cv.getPYfromRY(300)).ToArgb());
	}
	
	[Fact]
	public void WaitsAtRedSignalUntilSectionEmpties()
	{
		game(1000, 1000, 1000, 2000);
		train(1, 0, 1, 1000, 1600, 0, 1);
		int t = train(0, 0, 1, 1000, 1000, 0, 1);
		// the signal divides the rail under both trains: they stay where they are
		cv.setSignal(0, 1000, 1500);
		Assert.Equal(1620, Train.getRX(1, 0));
		// Train 1 stands beyond the new signal at 1500, which shows 0, so train t waits at 1500.
		// Selling train 1 turns the signal to 5, and t moves on.
		run(() => Train.getRX(t, 0) == 1500);
		run(() => false, 200);
		Assert.Equal(1500, Train.getRX(t, 0));
		int s = Rail.getSignal(Rail.searchIndex(0, 1000, 1500, 0, 1000, 2000));
		Assert.Equal(0, Signal.m_st[s]);
		cv.sellTrain(1);
		Assert.Equal(5, Signal.m_st[s]);
		run(() => Train.getRX(t, 0) > 1600);
		Assert.True(Train.getRX(t, 0) > 1600);
	}
	
	[Fact]
	public void PointDiagramChoosesBranch()
	{
		for (int d = 0; d < 2; d++)
		{
			game(1000, 1000, 1000, 1600, 1000, 1200, 1200, 1600);
			// Bit 0 of the point's diagram decides the route: 0 keeps the train on the straight at
			// y 1000, and 1 sends it down the branch.
			cv.setABit(Bunki.m_sbaDia, 0, d);
			int t = train(0, 0, 1, 1000, 1000, 0, 1);
			run(() => Train.getRX(t, 0) > 1300);
			Assert.Equal(d == 0, Train.getRY(t, 0) == 1000);
		}
	}
	
	[Fact]
	public void TurnsBackAtDeadEnd()
	{
		game(1000, 1000, 1000, 1500);
		int t = train(0, 0, 2, 1000, 1000, 0, 1);
		short h = Train.m_rs[t];
		// m_rs changes when the train turns at the dead end, with its front at 1459 or 1460, short
		// of the rail end at 1500. The train then runs back below 1200.
		run(() => Train.m_rs[t] != h);
		Assert.InRange(Train.getRX(t, 0), 1459, 1460);
		run(() => Train.getRX(t, 0) < 1200);
		Assert.True(Train.getRX(t, 0) < 1200);
	}
	
	[Fact]
	public void PlatformDiagramValues()
	{
		for (int v = 0; v < 5; v++)
		{
			game(1000, 1000, 1000, 3000);
			int fo = form(1000, 1400, 1600);
			// The platform's first diagram byte sets how the stop ends. For values 0 and 1,
			// cv.m_la[0] minus m_SP is 630000. For 2 it is a + 30000 and for 3 it is a + 300000,
			// where a is the high 32 bits of m_arp less 86400000. Value 1 stops at 1560 instead of
			// 1600, and value 4 lets the train pass with no arrival recorded.
			Form.m_DD[fo * 144] = (sbyte)v;
			int t = train(0, 0, 2, 1000, 1000, 0, 1);
			run(() => Train.m_SP[t] < 0 || Train.getRX(t, 0) > 1700);
			if (v < 4)
			{
				long a = (Form.m_arp[fo] >> 32) - 86400000;
				Assert.Equal(new[] { 630000, 630000, a + 30000, a + 300000 }[v], cv.m_la[0] - Train.m_SP[t]);
				Assert.Equal(v == 1 ? 1560 : 1600, Train.getRX(t, 0));
			}
			else
			{
				Assert.Equal(-1, Form.m_ari[fo]);
			}
		}
	}
}
