using System;
using System.IO;
using Xunit;

// The game as the window drives it: keys, then what the timer does (m_scanKey, tick), then a paint.
public class StartTests
{
	const int L = 16, U = 17, R = 18, D = 19, OK = 20, BACK = 21;
	MainCanvas cv;
	
	void step()
	{
		cv.m_scanKey(33);
		cv.tick(33);
		TUWnd2.beginFrame();
		cv.m_tug.setFont(cv.getDJFont());
		cv.paint(cv.m_g);
		cv.m_dwLastRefresh = Module1.timeGetTime();
	}
	
	void key(params int[] bits)
	{
		foreach (int b in bits)
		{
			cv.keyDown(b);
			step();
			cv.keyUp(b);
			step();
		}
	}
	
	string text(int w, int row)
	{
		return TUW_Text.m_sa[TUWnd.getText(w, row)].ToString();
	}
	
	void boot()
	{
		cv = Fixture.canvas();
		Fixture.surface(cv);
		cv.start();
	}
	
	// title > New game > 128 > 1 min/s
	void newGame()
	{
		boot();
		key(OK, OK, OK);
	}
	
	// Rail > Lay from the cursor three meshes to the right
	void layRail()
	{
		key(OK, OK, OK, OK, R, R, R, OK);
	}
	
	[Fact]
	public void NewGameEndsOnTheMapWithTownsAndARunningClock()
	{
		newGame();
		Assert.Equal(MainCanvas.S_MAP, cv.m_iState);
		Assert.Equal(128, cv.m_swa[0]);
		Assert.True(Array.FindAll(cv.m_sbaMapTyp, t => t >= 9).Length >= 88);
		Assert.Equal("$1,000,000", text(cv.m_iWndFund, 0));
		long t0 = cv.m_la[0];
		step();
		Assert.Equal(t0 + 33 * 60, cv.m_la[0]);
		Assert.StartsWith("1970/4/1", text(cv.m_iWndDate, 0));
	}
	
	[Fact]
	public void LayRailThenRemoveIt()
	{
		newGame();
		layRail();
		int k = Array.FindIndex(Rail.m_iFY, y => y >= 0);
		Assert.Equal(300, Math.Abs(Rail.m_iTX[k] - Rail.m_iFX[k]));
		Assert.True(cv.m_la[6] > 0);
		Assert.Equal(1000000L - cv.m_la[6], cv.m_la[1] + cv.m_la[5] + cv.m_la[8]);
		// the next rail goes on from the end; cancel drops the start, cancel again leaves
		Assert.Equal(Rail.m_iTX[k], cv.m_iFX);
		key(BACK);
		Assert.Equal(-1, cv.m_iFY);
		key(BACK);
		Assert.Equal(MainCanvas.S_MAP, cv.m_iState);
		// Rail > Remove over the last mesh of the rail (the cursor went on 3 meshes past its end)
		key(OK, OK, D, D, OK, L, L, L, L, OK);
		Assert.NotEmpty(cv.m_iaRailList);
		key(OK);
		Assert.Equal(0, Rail.isValid(k));
		Assert.Empty(cv.m_iaRailList);
	}
	
	[Fact]
	public void BuildStationNotOnAStation()
	{
		newGame();
		long f = cv.m_la[1];
		key(OK, D, OK, OK, OK);
		Assert.Equal(8, cv.getMapTyp(cv.m_swa[4], cv.m_swa[5]));
		Assert.True(cv.m_la[1] <= f - StBuild.getCost());
		key(OK);
		Assert.Equal("Not here", text(cv.m_iWndMsg, 0));
		Assert.Equal(1, StBuild.size());
	}
	
	[Fact]
	public void BuyATrainAndPlaceItOnTheRail()
	{
		newGame();
		layRail();
		key(BACK, BACK, OK, D, D, OK, OK, OK);
		Assert.Equal(MainCanvas.S_BUY, cv.m_iState);
		long f = cv.m_la[1];
		key(OK);
		Assert.Equal(0, Train.m_n[0]);
		Assert.Equal(f - cv.getCostTrain(0, 1), cv.m_la[1]);
		// Train > row 1 > Place at the rail end, the arrow points back along it
		key(D, D, OK, L, L, L, OK);
		Assert.Equal(MainCanvas.S_ARROW, cv.m_iState);
		Assert.Equal(-1, cv.m_iArrowX);
		key(OK);
		Assert.Equal(1, Train.isArrange(0));
		Assert.Equal(MainCanvas.S_MAP, cv.m_iState);
	}
	
	[Fact]
	public void BuildAPlatformSetItsDiagramAndRemoveIt()
	{
		newGame();
		layRail();
		key(BACK, BACK, L, L, L);
		// Station > Build platform from the rail end back to its start
		key(OK, D, OK, D, D, OK, OK, L, L, L, OK);
		int b = Array.FindIndex(FoBuild.m_fo, f => f >= 0);
		Assert.True(b >= 0);
		// Station > Platform diagram: the chosen row (Pass) goes into the slot at m_iDiaPos
		key(BACK, OK, D, OK, U, OK, OK);
		Assert.Equal(MainCanvas.S_DIA, cv.m_iState);
		int p = cv.m_iDiaPos;
		key(U, OK);
		Assert.Equal(4, Form.m_DD[FoBuild.m_fo[b] * 144 + p]);
		// Station > Remove platform over the same stretch
		key(BACK, BACK, OK, D, OK, D, D, D, OK, OK, R, R, R, OK);
		Assert.Equal(-1, FoBuild.m_fo[b]);
	}
	
	[Fact]
	public unsafe void LogInRowsTakeTheTypedText()
	{
		boot();
		J_String asked = null;
		cv.m_evIME = s => asked = s;
		key(D, D, OK, U, U, OK);
		Assert.NotNull(asked);
		fixed (sbyte* t = new sbyte[] { 98, 111, 98, 0 })
		{
			cv.processIMEEvent(t);
		}
		step();
		Assert.Equal("ID bob", text(cv.m_iWndTitleLogin, 0));
		// cancel from the password row leaves no row lit
		key(U, BACK);
		Assert.Equal(0, TUW_Text.m_sbaSw[TUWnd.getText(cv.m_iWndTitleLogin, 1)]);
		Assert.Equal(MainCanvas.S_TITLE, cv.m_iState);
	}
	
	[Fact]
	public void SaveThenLoadFromTheFunctionMenu()
	{
		newGame();
		TUFile.m_sDir = Path.Combine(Path.GetTempPath(), "starttests", Guid.NewGuid().ToString("N"));
		key(OK, U, OK, OK, OK);
		Assert.Equal("Saved", text(cv.m_iWndMsg, 0));
		Assert.True(File.Exists(TUFile.getPath("save0.dat")));
		cv.setFund(5L);
		key(OK, U, OK, D, OK, OK);
		Assert.Equal(1000000L, cv.m_la[1]);
		Assert.Equal(MainCanvas.S_MAP, cv.m_iState);
	}
	
	[Fact]
	public void PutDTRollsTheTalliesOver()
	{
		newGame();
		cv.m_sdwa[0] = cv.m_sdwa[1] = cv.m_sdwa[2] = 7;
		cv.m_sdwa[6] = cv.m_sdwa[7] = 5;
		cv.m_la[0] += 86400000L;
		Assert.Equal(0, cv.putDT());
		Assert.Equal(0, cv.m_sdwa[0] + cv.m_sdwa[6]);
		Assert.Equal(7, cv.m_sdwa[1]);
		cv.m_la[0] += 30 * 86400000L;
		Assert.Equal(1, cv.putDT());
		Assert.Equal(1, cv.m_bAccount);
		Assert.Equal("Net $2", text(cv.m_iWndAccount, 2));
		Assert.Equal(0, cv.m_sdwa[1] + cv.m_sdwa[7]);
		Assert.Equal(7, cv.m_sdwa[2]);
		// the account stops the clock until a key
		long t = cv.m_la[0];
		step();
		Assert.Equal(t, cv.m_la[0]);
		key(OK);
		step();
		Assert.True(cv.m_la[0] > t);
	}
}
