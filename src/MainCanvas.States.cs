/*
 * Runs the game's screen states: start builds every menu window, tick reads input for the current
 * state each frame and advances game time, choose acts on menu picks and paint lays the windows
 * out. Open menus live on m_iaStk as (state, window) pairs that open and menu push, back pops and
 * toMap clears. A job puts the cursor into S_CURR or S_CURM, where tickR and tickM take a start
 * point in m_iFY and m_iFX and act on the next confirm. Saving writes getSaveAry's records in
 * order; loadGame reads them into fresh arrays and checks them before applying.
 */
using System;
using System.IO;
using System.Text;

public partial class MainCanvas
{
	/// <summary>
	/// Shows the fund m_la[1] in its window, in red when it is below zero.
	/// </summary>
	public void setFund()
	{
		if (this.m_iWndFund > 0)
		{
			TUWnd.setString(this.m_iWndFund, 0, this.money(this.m_la[1]));
			TUWnd.setTextFC(this.m_iWndFund, 0, this.m_la[1] < 0L ? 0xFF0000 : 0xFFFFFF);
		}
	}
	
	/// <summary>
	/// Turns game time m_la[0], milliseconds read by Calendar in UTC, into the date and time
	/// windows and restarts the period counters when the day, month or year changes. Returns 1 when
	/// a month ended or the pause flag was just set.
	/// </summary>
	public int putDT()
	{
		Calendar c = Calendar.getInstance();
		c.setTimeInMillis(this.m_la[0]);
		int y = c.get(4), mo = c.get(5), d = c.get(6), h = c.get(7);
		if (this.m_iWndDate > 0)
		{
			J_String s = null;
			this.getTimeString_main(ref s, c);
			TUWnd.setString(this.m_iWndDate, 0, s);
		}
		this.setText(this.m_iWndTime, 0, h + ":" + c.get(8).ToString("00"));
		int r = 0;
		// m_iBeforeYear 0, as set before the first call after a new or loaded game, only records
		// the date without resetting anything.
		if (this.m_iBeforeYear != 0)
		{
			if (y != this.m_iBeforeYear || mo != this.m_iBeforeMonth || d != this.m_iBeforeDay)
			{
				// m_sdwa[0..2] hold the day, month and year income and m_sdwa[6..8] the matching
				// outgoings, as labels shows them.
				this.m_sdwa[0] = this.m_sdwa[6] = 0;
				Array.Clear(Train.m_IncomeD, 0, Train.m_IncomeD.Length);
			}
			// On a new month last month's In, Out and Net go to the account window; m_bAccount
			// makes tick hold the clock until the player dismisses it.
			if (y != this.m_iBeforeYear || mo != this.m_iBeforeMonth)
			{
				this.setText(this.m_iWndAccount, 0, "In " + this.money(this.m_sdwa[1]));
				this.setText(this.m_iWndAccount, 1, "Out " + this.money(this.m_sdwa[7]));
				this.setText(this.m_iWndAccount, 2, "Net " + this.money(this.m_sdwa[1] - this.m_sdwa[7]));
				this.m_sdwa[1] = this.m_sdwa[7] = 0;
				Array.Clear(Train.m_IncomeM, 0, Train.m_IncomeM.Length);
				Station.renewMonth();
				this.m_bAccount = 1;
				r = 1;
			}
			// The year counters restart when the month turns to 4.
			if (mo != this.m_iBeforeMonth && mo == 4)
			{
				this.m_sdwa[2] = this.m_sdwa[8] = 0;
				Array.Clear(Train.m_IncomeY, 0, Train.m_IncomeY.Length);
			}
		}
		// Once game time reaches this fixed value, m_sba[2], shown as Pause by labels, is set one
		// time.
		if (this.m_la[0] >= 165542400000L && this.m_sba[2] == 0)
		{
			this.m_sba[2] = 1;
			r = 1;
		}
		this.m_iBeforeYear = y;
		this.m_iBeforeMonth = mo;
		this.m_iBeforeDay = d;
		this.m_iBeforeHour = h;
		return r;
	}
	
	public void createTimeString(ref J_String a, int y, int mo, int d, int h)
	{
		a = new J_String(y + "/" + mo + "/" + d + " " + h + ":00");
	}
	
	public void createTimeString(ref J_String a, int y, int mo, int d)
	{
		a = new J_String(y + "/" + mo + "/" + d);
	}
	
	public void createTimeString(ref J_String a, int y, int mo)
	{
		a = new J_String(y + "/" + mo);
	}
	
	public void putCoordinateR()
	{
		int w = this.m_iWndCoordinateR;
		if (w > 0)
		{
			// y and x are shown divided by 100, in mesh units, beside z.
			this.setText(w, 0, "Y" + this.m_sdwa[13] / 100 + " X" + this.m_sdwa[14] / 100 + " Z" + this.m_sdwa[12]);
			// Right-aligned two pixels from the right edge.
			this.setWndPos(w, this.getWidth() - this.getWndWidth(w) - 2, 2);
			TUWnd2.put(w);
		}
	}
	
	// number keys 1/3 and the wheel zoom, 4/6 turn the 3D view, 5 changes the view
	public void checkFunctionKey()
	{
		// Nothing responds while m_swa[0] is 0.
		if (this.m_swa[0] == 0)
		{
			return;
		}
		int b = this.m_iBlockSize, a = this.m_swa[3];
		// Zooming in steps only while m_swa[2] is above 1.
		if ((this.m_iMouseWheel > 0 || (MainCanvas.m_sbaKey[10] & 1) != 0) && this.m_swa[2] > 1)
		{
			this.renewBlockSize(-1);
		}
		if (this.m_iMouseWheel < 0 || (MainCanvas.m_sbaKey[12] & 1) != 0)
		{
			this.renewBlockSize(1);
			if (this.m_iBlockSize == b)
			{
				this.renewBlockSize(-1);
			}
		}
		if (MainCanvas.m_sbaKey[13] > 0)
		{
			// Adding 357 turns by -3 and keeps 0 to 359: 1 becomes 358.
			this.m_swa[3] = (short)((a + 357) % 360);
		}
		if (MainCanvas.m_sbaKey[15] > 0)
		{
			this.m_swa[3] = (short)((a + 3) % 360);
		}
		// Keys 13 and 15 turn for as long as their value is positive, while key 14 acts only at
		// value 1.
		if (MainCanvas.m_sbaKey[14] == 1)
		{
			this.change3D();
		}
		// The wheel is consumed here, so one notch acts once.
		this.m_iMouseWheel = 0;
		if (b != this.m_iBlockSize || a != this.m_swa[3])
		{
			this.repaint();
		}
	}
	
	// ---- the start and its dispatch: states < 13 are the title, >= 13 the game ----
	public const int S_TITLE = 0, S_SIZE = 1, S_SCALE = 2, S_TSLOT = 3, S_LOGIN = 4;
	public const int S_MAP = 13, S_CMD = 14, S_RAIL = 15, S_SLOPE = 16, S_ST = 17, S_TLIST = 18, S_TCMD = 19, S_SIG = 20, S_LAND = 21, S_FUNC = 22, S_SLOT = 23, S_DISP = 24, S_FONT = 25, S_ETC = 26, S_BAL = 27, S_BUY = 28, S_SELL = 29, S_CURR = 30, S_CURM = 31, S_ARROW = 32, S_DIA = 33;
	// jobs (m_iCmdNow) run with the rail cursor (S_CURR) or the mesh cursor (S_CURM)
	public const int J_LAY = 0, J_ELEV = 1, J_REM = 2, J_REME = 3, J_PDIA = 4, J_STB = 5, J_STR = 6, J_FOB = 7, J_FOR = 8, J_STI = 9, J_FDIA = 10, J_SIGS = 11, J_SIGE = 12, J_BUY = 13, J_SELL = 14, J_PLACE = 15;
	/// <summary>
	/// Bit j set means job j uses the rail cursor: 0x9F83 sets bits 0, 1, 7 to 12 and 15, so
	/// laying, elevated, platforms, station info, platform diagram, signals and placing use S_CURR,
	/// and the other jobs the mesh cursor.
	/// </summary>
	public const int RAILJOBS = 0x9F83;
	// game ms per real ms, chosen at the start and kept in m_sba[17]
	public static int[] m_iaScale = { 60, 300, 1800 };
	// open windows: pairs of state and window
	public int[] m_iaStk = new int[16];
	/// <summary>
	/// Number of ints used in m_iaStk, two per open window, so the array holds eight windows.
	/// </summary>
	public int m_iStk;
	/// <summary>
	/// The map size picked in S_SIZE, kept until S_SCALE starts the game.
	/// </summary>
	public int m_iMapSize;
	
	public J_String money(long v)
	{
		// Invariant grouping: 1234567 gives "$1,234,567" and -1234 gives "$-1,234".
		return new J_String("$" + v.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture));
	}
	
	public void setText(int w, int row, string s)
	{
		TUWnd.setString(w, row, new J_String(s));
	}
	
	public void setWndPos(int w, int x, int y)
	{
		TUWnd.m_iaX[w] = x;
		TUWnd.m_iaY[w] = y;
	}
	
	// width of a window from its first row
	public int getWndWidth(int w)
	{
		int fs = this.getFontSize();
		// Font 16 and 10 bytes in row 0 give 80 plus a margin of 4 on each side, 88.
		return TUW_Text.m_sa[TUWnd.getText(w, 0)].getBytes().Length * fs / 2 + 2 * Math.Max(2, fs / 4);
	}
	
	public int addWnd(string s)
	{
		// Rows come from '|': "Yes|No" gives two rows and "" one empty row; position and size are
		// set later by paint.
		int w = TUWnd.add(0, 0, 0, 0, 0x203050);
		foreach (string r in s.Split('|'))
		{
			TUWnd.addText(w, new J_String(r));
		}
		return w;
	}
	
	public void msg(string s)
	{
		// Shown for 3000 ms; tick repaints once m_iMsgWait runs out.
		this.putMsg(new J_String(s), 3000);
		this.repaint();
	}
	
	public void start()
	{
		// Every window is made once here; the row order of each menu matches the arrays and job
		// numbers choose maps its rows to.
		TUWnd2.m_tug = this.m_tug;
		this.m_iWndTitleBG = TUWnd.add(0, 0, 0, 0, 0x102040);
		TUWnd.addText(this.m_iWndTitleBG, new J_String("R A I L W A Y"), 0, 0);
		this.m_iWndTitleMenu = this.addWnd("New game|Load|Log in");
		this.m_iWndTitleChoMapSize = this.addWnd("Small 128|Medium 256|Large 384");
		this.m_iWndTitleChoTimeScale = this.addWnd("1 min/s|5 min/s|30 min/s");
		this.m_iWndTitleSonotaA = this.addWnd("Slot 1|Slot 2|Auto");
		this.m_iWndTitleLogin = this.addWnd("|");
		this.m_iWndYesNo = this.addWnd("Yes|No");
		this.m_iWndCmd = this.addWnd("Rail|Station|Train|Signal|Land|Function");
		// Rows line up with J_LAY to J_PDIA, since choose passes the row straight to job except
		// Elevated, which asks for a slope first.
		this.m_iWndCRail = this.addWnd("Lay|Elevated|Remove|Remove elevated|Point diagram");
		this.m_iWndCRKFusetsu = this.addWnd("Level|Up|Down");
		// Rows line up with J_STB to J_FDIA.
		this.m_iWndCStation = this.addWnd("Build station|Remove station|Build platform|Remove platform|Station info|Platform diagram");
		this.m_iWndTrainList = this.addWnd("|||||||");
		this.m_iWndTrainCmd = this.addWnd("Buy|Sell|Place|Follow");
		this.m_iWndBuyTrain = this.addWnd("|||");
		this.m_iWndCSignal = this.addWnd("Set|Erase");
		this.m_iWndCTochi = this.addWnd("Buy|Sell");
		this.m_iWndCFunc = this.addWnd("Save|Load|Upload|View|Balance|Display|Font|Other");
		this.m_iWndCFCPut = this.addWnd("||");
		this.m_iWndCFCFont = this.addWnd("Large|Medium|Small");
		this.m_iWndCFCEtc = this.addWnd("|");
		this.m_iWndAssets = this.addWnd("|||||");
		this.m_iWndIncome = this.addWnd("|||");
		this.m_iWndAccount = this.addWnd("||");
		this.m_iWndDate = this.addWnd("");
		this.m_iWndTime = this.addWnd("");
		this.m_iWndFund = this.addWnd("");
		this.m_iWndMsg = this.addWnd("");
		this.m_iWndCost = this.addWnd("");
		this.m_iWndCoordinateR = this.addWnd("");
		// Fourteen hour labels, which paint lays out as two lines of seven, one per half-day row
		// of the diagram.
		this.m_iWndDiaM = this.addWnd("0|2|4|6|8|10|12|12|14|16|18|20|22|24");
		this.m_iWndDiaTime = this.addWnd("");
		this.m_iWndPointCmd = this.addWnd("Straight|Turn");
		this.m_iWndFormCmd = this.addWnd("Wait|Turn back|Dep 30s|Dep 5min|Pass");
		this.m_iWndStationName = this.addWnd("");
		this.m_iWndStationState = this.addWnd("|||");
		this.m_iWndStationCmd = this.addWnd("OK: diagram");
		this.m_iWndStationNameS = this.addWnd("");
		this.m_iWndFormState = this.addWnd("||");
		this.m_iWndTrainStateC = this.addWnd("");
		// -1 means no followed train and no start point.
		this.m_iTrainIdx = -1;
		this.m_iFY = -1;
		this.menu(S_TITLE, this.m_iWndTitleMenu);
	}
	
	public void open(int st, int w)
	{
		// The top pair is the state and window that tick and paint work on.
		this.m_iaStk[this.m_iStk++] = st;
		this.m_iaStk[this.m_iStk++] = w;
		this.m_iState = st;
		this.repaint();
	}
	
	public void menu(int st, int w)
	{
		// Starts the menu cursor on its first row.
		TUWnd2.setPos(w, 0);
		this.open(st, w);
	}
	
	public void back()
	{
		this.m_iStk -= 2;
		// With [S_CMD, w1, S_RAIL, w2] on the stack, back leaves S_CMD current; popping the last
		// pair returns to S_MAP.
		this.m_iState = this.m_iStk > 0 ? this.m_iaStk[this.m_iStk - 2] : S_MAP;
		this.repaint();
	}
	
	public void toMap()
	{
		// Clears the whole stack and the cursor job state: rail cursor off, no start point, no
		// rail list.
		this.m_iStk = 0;
		this.m_iState = S_MAP;
		this.m_bCursorR = 0;
		this.m_iFY = -1;
		this.m_iaRailList = null;
		this.repaint();
	}
	
	public void job(int j)
	{
		this.toMap();
		this.m_iCmdNow = j;
		// m_iFT is preset to 10 for elevated laying and to 300 or 301 for building or removing
		// platforms, 0 otherwise.
		this.m_iFT = j == J_ELEV ? 10 : j == J_FOB ? 300 : j == J_FOR ? 301 : 0;
		this.m_bCursorR = RAILJOBS >> j & 1;
		this.m_iState = this.m_bCursorR != 0 ? S_CURR : S_CURM;
	}
	
	public void newGame(int n, int s)
	{
		// Every table is emptied before the new map is made; Bunki gets a fixed 256 points.
		Station.resize(0);
		StBuild.resize(0);
		FoBuild.resize(0);
		Form.resize(0);
		Train_rs.resize(0);
		Train.resize(0);
		Antenna.resize(0);
		Rail.resize(0);
		Building.resize(0);
		Heisoku.resize(0);
		Signal.resize(0);
		Road.resize(0);
		Bunki.init(256);
		Block.init(0);
		// m_sba[17] is the time-scale row that indexes m_iaScale; m_sba[9] and m_sba[11] turn
		// names and grid on.
		this.m_sba[17] = (sbyte)s;
		this.m_sba[4] = 1;
		this.m_sba[9] = 1;
		this.m_sba[11] = 1;
		for (int i = 0; i < 47; i++)
		{
			// Default colour for all 47 train types.
			this.BuyTrainClr[i] = 0xFF6600;
		}
		this.setMapSize(n, n);
		this.createMap();
		this.setRYXfromAYX();
		// The R position found for the start cursor is copied to m_sdwa[15] and m_sdwa[16].
		this.m_sdwa[15] = this.m_sdwa[13];
		this.m_sdwa[16] = this.m_sdwa[14];
		this.m_swa[2] = 5;
		this.renewBlockSize(0);
		this.m_la[0] = 7776000000L;
		// Zero makes putDT record the start date without resetting any counter.
		this.m_iBeforeYear = 0;
		this.putDT();
		this.setFund(1000000L);
		this.m_lSaveDT = this.m_la[0];
		this.toMap();
	}
	
	// z of a rail through the R point (y,x), -1 if none
	public int railZ(int y, int x)
	{
		// The R point can touch more than one mesh; RtoM gives them as (my, mx) pairs.
		int[] m = Sub.RtoM(y, x);
		for (int i = 0; i < m.Length; i += 2)
		{
			foreach (int k in Rail.getAllM(m[i], m[i + 1], 0, 32767))
			{
				// A rail in the mesh counts only if it is among the rails found at its own z for
				// (y, x); the first such rail wins.
				int z = Rail.getZ(k, y, x);
				int[] a = Rail.getAll_RZYX(z, y, x);
				if (a != null && Array.IndexOf(a, k) >= 0)
				{
					return z;
				}
			}
		}
		return -1;
	}
	
	public override void tick(int ms)
	{
		// Counts the message time down and repaints once when it runs out.
		if (this.m_iMsgWait > 0 && (this.m_iMsgWait -= ms) <= 0)
		{
			this.m_iMsgWait = 0;
			this.repaint();
		}
		// c is any confirm or cancel this tick: key 4 or 5 at 1, a left click, or the right button
		// at 1.
		byte c = (byte)(MainCanvas.m_sbaKey[4] == 1 || MainCanvas.m_sbaKey[5] == 1 || this.isMouseClickL() != 0 || this.m_iMouseR == 1 ? 1 : 0);
		// While the month account is shown in a game state, input only closes it and the return
		// skips nextFrame, so game time stands still.
		if (this.m_iState >= S_MAP && this.m_bAccount != 0)
		{
			if (c != 0)
			{
				this.m_bAccount = 0;
				this.repaint();
			}
			return;
		}
		int r, l;
		switch (this.m_iState)
		{
		case S_MAP:
			r = this.checkCursorKeyM(ms);
			this.setRYXfromAYX();
			// r above 0 opens the command menu; below 0 stops following a train.
			if (r > 0)
			{
				this.menu(S_CMD, this.m_iWndCmd);
			}
			else if (r < 0)
			{
				this.m_bTrainLock = 0;
			}
			break;
		case S_CURR:
			this.tickR(ms);
			break;
		case S_CURM:
			this.tickM(ms);
			break;
		case S_ARROW:
			r = this.checkArrowKey();
			if (r == 0)
			{
				// Without a key, a left click confirms and the right button gives -m_iMouseR.
				r = this.isMouseClickL() != 0 ? 1 : -this.m_iMouseR;
			}
			// Cancel returns to the rail cursor; confirm places the listed train at the cursor's
			// z, y and x facing the arrow, and a 0 from Train.arrange keeps the arrow open with a
			// message.
			if (r < 0)
			{
				this.m_iState = S_CURR;
			}
			else if (r > 0 && Train.arrange(this.m_iTrainS + this.m_iTrainC, this.m_sdwa[12], this.m_sdwa[13], this.m_sdwa[14], this.m_iArrowY, this.m_iArrowX) == 0)
			{
				this.msg("Can't place");
			}
			else if (r > 0)
			{
				this.toMap();
			}
			break;
		case S_DIA:
			this.tickDia();
			break;
		case S_TLIST:
			l = this.m_iWndTrainList;
			// The list highlight follows m_iTrainC, and hovering moves it.
			TUWnd2.m_ia2Pos[l] = this.m_iTrainC;
			if (this.m_bMouseMove != 0 && TUWnd2.cmdSet(l, this.m_iMouseY, this.m_iMouseX) != 0)
			{
				this.m_iTrainC = TUWnd2.m_ia2Pos[l];
				this.repaint();
			}
			r = this.checkTrainListKey();
			if (r > 0 || this.isMouseClickL() != 0)
			{
				this.m_bMouseClick = 1;
				this.menu(S_TCMD, this.m_iWndTrainCmd);
			}
			else if (r < 0 || this.m_iMouseR == 1)
			{
				this.back();
			}
			break;
		case S_BUY:
		case S_SELL:
			this.tickYesNo();
			break;
		case S_LOGIN:
			this.tickLogin();
			break;
		case S_BAL:
			if (c != 0)
			{
				this.back();
			}
			break;
		default:
			// Generic menus: checkWndKey gives the row plus 1, or a negative value to cancel; the
			// title menu can't be cancelled.
			r = this.checkWndKey(this.m_iaStk[this.m_iStk - 1]);
			if (r < 0 && this.m_iState != S_TITLE)
			{
				this.back();
			}
			else if (r > 0)
			{
				this.choose(r - 1);
			}
			break;
		}
		if (this.m_iState >= S_MAP && this.m_bAccount == 0)
		{
			// Game time runs only in game states: 16 ms at scale row 1 (300) advances 4800 game
			// ms.
			this.nextFrame(ms * MainCanvas.m_iaScale[this.m_sba[17]]);
		}
	}
	
	public void choose(int i)
	{
		switch (this.m_iState)
		{
		case S_TITLE:
			if (i == 0)
			{
				this.menu(S_SIZE, this.m_iWndTitleChoMapSize);
			}
			else if (i == 1)
			{
				this.menu(S_TSLOT, this.m_iWndTitleSonotaA);
			}
			else
			{
				this.open(S_LOGIN, this.m_iWndTitleLogin);
				this.startWndYesNo();
			}
			break;
		case S_SIZE:
			// Rows 0 to 2 give 128, 256 and 384.
			this.m_iMapSize = 128 * (i + 1);
			this.menu(S_SCALE, this.m_iWndTitleChoTimeScale);
			break;
		case S_SCALE:
			this.newGame(this.m_iMapSize, i);
			break;
		case S_TSLOT:
		case S_SLOT:
			// Both slot menus share one window: S_SLOT with m_iSubCmdPos 0 saves, while S_SLOT
			// otherwise and the title's S_TSLOT load.
			if (this.m_iState == S_SLOT && this.m_iSubCmdPos == 0)
			{
				this.msg(this.saveGame(i, 0) != 0 ? "Saved" : "Save failed");
			}
			else if (this.loadGame(i) == 0)
			{
				this.msg("Load failed");
				// A failed load keeps the slot menu open; a load or save that got this far goes to
				// the map.
				break;
			}
			else
			{
				this.m_bTrainLock = 0;
				this.m_iTrainIdx = -1;
			}
			this.toMap();
			break;
		case S_CMD:
			// Both arrays follow the rows of m_iWndCmd.
			this.menu(new int[] { S_RAIL, S_ST, S_TLIST, S_SIG, S_LAND, S_FUNC }[i], new int[] { this.m_iWndCRail, this.m_iWndCStation, this.m_iWndTrainList, this.m_iWndCSignal, this.m_iWndCTochi, this.m_iWndCFunc }[i]);
			if (i == 2)
			{
				this.putTrainList();
				TUWnd2.setPos(this.m_iWndTrainList, this.m_iTrainC);
			}
			break;
		case S_RAIL:
			// 32767 is the default parameter; S_SLOPE replaces it with 0, 2 or -2 for Level, Up
			// and Down.
			this.m_iCmdPrm = 32767;
			if (i == 1)
			{
				this.menu(S_SLOPE, this.m_iWndCRKFusetsu);
			}
			else
			{
				this.job(i);
			}
			break;
		case S_SLOPE:
			this.m_iCmdPrm = new int[] { 0, 2, -2 }[i];
			this.job(J_ELEV);
			break;
		case S_ST:
			this.job(J_STB + i);
			break;
		case S_SIG:
			this.job(J_SIGS + i);
			break;
		case S_LAND:
			this.job(J_BUY + i);
			break;
		case S_TCMD:
			this.trainCmd(i, this.m_iTrainS + this.m_iTrainC);
			break;
		case S_FUNC:
			if (i < 2)
			{
				this.m_iSubCmdPos = i;
				this.menu(S_SLOT, this.m_iWndTitleSonotaA);
			}
			else if (i == 2)
			{
				// Upload saves slot 2 first and sends that file.
				this.msg(this.m_bLogin == 0 ? "Log in first" : this.saveGame(2, 1) != 0 ? "Uploaded" : "Upload failed");
			}
			else if (i == 3)
			{
				this.change3D();
				this.toMap();
			}
			else if (i == 4)
			{
				this.open(S_BAL, this.m_iWndAssets);
			}
			else
			{
				// Rows 5 to 7 open S_DISP, S_FONT and S_ETC.
				this.menu(S_DISP + i - 5, new int[] { this.m_iWndCFCPut, this.m_iWndCFCFont, this.m_iWndCFCEtc }[i - 5]);
			}
			break;
		case S_DISP:
			// Rows toggle names, grid and blocks in m_sba[9], m_sba[11] and m_sba[12].
			this.m_sba[new int[] { 9, 11, 12 }[i]] ^= 1;
			break;
		case S_FONT:
			this.m_sba[15] = (sbyte)i;
			this.m_tug.setFont(this.getDJFont());
			break;
		case S_ETC:
			// Row 0 toggles autosave in m_sba[6], row 1 the pause flag m_sba[2].
			this.m_sba[i == 0 ? 6 : 2] ^= 1;
			break;
		}
		this.repaint();
	}
	
	public void trainCmd(int i, int n)
	{
		// u is 1 when slot n holds a train (m_n >= 0).
		int u = n < Train.size() && Train.m_n[n] >= 0 ? 1 : 0;
		if (i == 0)
		{
			// Buying needs a free slot; every other command needs a train.
			if (u != 0)
			{
				this.msg("In use");
				return;
			}
			this.m_bBuyTrain = 1;
			this.startWndYesNo();
			this.open(S_BUY, this.m_iWndBuyTrain);
		}
		else if (u == 0)
		{
			this.msg("No train");
		}
		else if (i == 1)
		{
			this.startWndYesNo();
			this.open(S_SELL, this.m_iWndYesNo);
		}
		else if (i == 2)
		{
			if (Train.isArrange(n) != 0)
			{
				this.msg("Placed already");
			}
			else
			{
				this.job(J_PLACE);
			}
		}
		else if (Train.isArrange(n) == 0)
		{
			this.msg("Not placed");
		}
		else
		{
			// Choosing follow on the train already followed stops following; any other case
			// follows n.
			this.m_bTrainLock = this.m_bTrainLock != 0 && this.m_iTrainIdx == n ? 0 : 1;
			this.m_iTrainIdx = n;
			this.toMap();
		}
	}
	
	public void tickYesNo()
	{
		// b is 1 for buying; selling uses the plain Yes/No window.
		byte b = (byte)(this.m_iState == S_BUY ? 1 : 0);
		int r = this.checkYesNoKey(b != 0 ? this.m_iWndBuyTrain : 0, b);
		if (r == 0)
		{
			return;
		}
		// checkYesNoKey gives 1 for Yes; any other nonzero answer just closes the dialog.
		if (r == 1 && b == 0)
		{
			this.sellTrain(this.m_iTrainS + this.m_iTrainC);
		}
		if (r == 1 && b != 0 && this.buyTrain() == 0)
		{
			this.msg("No fund");
		}
		this.m_bBuyTrain = 0;
		this.back();
		this.putTrainList();
	}
	
	public void tickLogin()
	{
		// m_b2IME 3 means the host's text is ready; it goes to the ID or the password by
		// m_iSubCmdPos and the flag is reset.
		if (MainCanvas.m_b2IME == 3)
		{
			this.setSByteA(this.m_iSubCmdPos == 0 ? this.LoginID : this.LoginPass, MainCanvas.m_sIME);
			MainCanvas.m_b2IME = 0;
			this.repaint();
		}
		// y of -2 or -1 means the ID or the password row is selected, and m_iSubCmdPos becomes 0
		// or 1 to match.
		int y = this.m_iYesNoY;
		byte c = (byte)(MainCanvas.m_sbaKey[4] == 1 || this.isMouseClickL() != 0 ? 1 : 0);
		int r = this.checkYesNoKey(this.m_iWndTitleLogin, 1);
		if (y < 0 && c != 0)
		{
			// a row was chosen: ask the host for its text
			TUWnd.setTextFC(this.m_iWndYesNo, 0, 0xFFFFFF);
			TUWnd.setTextFC(this.m_iWndYesNo, 1, 0xFFFFFF);
			this.startWndYesNo();
			this.m_iSubCmdPos = y + 2;
			this.imeOn(this.toString(y == -2 ? this.LoginID : this.LoginPass));
		}
		else if (r == 1)
		{
			// Yes tries the login; either answer closes the dialog.
			this.msg(this.login() != 0 ? "Logged in" : "Login failed");
			this.back();
		}
		else if (r != 0)
		{
			this.back();
		}
	}
	
	// cancel drops the start point first, then leaves the job; 1 when confirmed
	public byte confirmCursor(int r)
	{
		if (r < 0 && this.m_iFY != -1)
		{
			this.m_iFY = -1;
		}
		else if (r < 0)
		{
			this.toMap();
		}
		return (byte)(r > 0 ? 1 : 0);
	}
	
	public void tickR(int ms)
	{
		int r = this.checkCursorKeyR(ms), j = this.m_iCmdNow;
		// z is -1 when no rail passes the cursor.
		int y = this.m_sdwa[13], x = this.m_sdwa[14], z = this.railZ(y, x);
		// While a platform's second point is being chosen, its cost is refreshed every tick.
		if (this.m_iFY != -1 && j == J_FOB)
		{
			this.renewCostForm();
		}
		if (this.m_iFY != -1 && j == J_FOR)
		{
			this.renewCostRForm();
		}
		if (this.confirmCursor(r) == 0)
		{
			return;
		}
		// Two-point jobs: the first confirm stores the start and the second acts. Laying may start
		// off a rail at z 0, while platforms need a rail.
		if (j <= J_ELEV || j == J_FOB || j == J_FOR)
		{
			if (this.m_iFY == -1)
			{
				if (z < 0 && j > J_ELEV)
				{
					this.msg("No rail");
					return;
				}
				this.m_iFZ = Math.Max(z, 0);
				this.m_iFY = y;
				this.m_iFX = x;
				// -1 marks a cost not worked out yet.
				this.m_sqwCost = -1L;
			}
			else if (j <= J_ELEV)
			{
				this.extendRail(0);
				// A cost of 0 from extendRail means the rail can't be laid.
				if (this.m_sqwCost == 0L)
				{
					this.msg("Can't lay");
				}
				else
				{
					this.constructRail();
				}
			}
			else if (this.m_sqwCost == -1L)
			{
				// For platform jobs a cost still at -1 means the two points aren't on one rail or
				// there is no platform between them.
				this.msg(j == J_FOB ? "Not on one rail" : "No platform");
			}
			else if (j == J_FOR)
			{
				this.removeFoBuild();
				this.m_iFY = -1;
			}
			else
			{
				if (this.constructFoBuild() < 0)
				{
					this.msg("Can't build");
				}
				this.m_iFY = -1;
			}
		}
		else if (z < 0)
		{
			this.msg("No rail");
		}
		else if (j == J_SIGS)
		{
			this.setSignal(z, y, x);
		}
		else if (j == J_SIGE)
		{
			this.eraseSignal(z, y, x);
		}
		else if (j == J_PLACE)
		{
			// Enters S_ARROW with the first direction Rail.getAllDVYX gives at the point.
			int[] a = Rail.getAllDVYX(z, y, x);
			this.m_iFZ = this.m_sdwa[12] = z;
			this.m_iArrowR = -1;
			this.m_iArrowY = a[0];
			this.m_iArrowX = a[1];
			this.m_iState = S_ARROW;
		}
		else if ((this.m_iIdx = this.searchFormIndex()) < 0)
		{
			this.msg("No platform");
		}
		else
		{
			// Station info and platform diagram both end here: the form under the cursor, stored
			// in m_iIdx, opens its diagram.
			this.openDia(1);
		}
		this.repaint();
	}
	
	public void tickM(int ms)
	{
		int r = this.checkCursorKeyM(ms), j = this.m_iCmdNow;
		this.setRYXfromAYX();
		// t is the map type of the mesh under the cursor; 8 marks a station there.
		int my = this.m_swa[4], mx = this.m_swa[5], t = this.getMapTyp(my, mx);
		if (j == J_REM || j == J_REME)
		{
			// For removal jobs the rails in the area are listed each tick; the third argument says
			// whether a start corner exists.
			this.m_iaRailList = this.getRailListM(j == J_REM ? 0 : 1, j == J_REM ? 0 : 32767, (byte)(this.m_iFY != -1 ? 1 : 0));
		}
		if (this.confirmCursor(r) == 0)
		{
			return;
		}
		if (j == J_PDIA)
		{
			if (this.searchPointIndex() < 0)
			{
				this.msg("No point");
			}
			else
			{
				this.openDia(0);
			}
		}
		else if (j == J_STB)
		{
			if (t == 4 || t == 8)
			{
				this.msg("Not here");
			}
			else if (this.constructStation() < 0)
			{
				this.msg("Can't build");
			}
		}
		else if (j == J_STR)
		{
			if (t != 8)
			{
				this.msg("No station");
			}
			else
			{
				this.removeStBuild();
			}
		}
		else if (this.m_iFY == -1)
		{
			// Region jobs take a first corner here and act on the rectangle up to the cursor at
			// the second confirm.
			this.m_iFY = my;
			this.m_iFX = mx;
		}
		else
		{
			if (j == J_BUY)
			{
				this.buyTochi();
			}
			if (j == J_SELL)
			{
				this.sellTochi();
			}
			// Of the jobs that reach the mesh cursor only the two removals are below J_PDIA; j -
			// J_REM gives 0 for ground and 1 for elevated.
			if (j < J_PDIA)
			{
				this.removeRail((byte)(j - J_REM), 1);
				this.m_iaRailList = null;
			}
			this.m_iFY = -1;
		}
		this.repaint();
	}
	
	public void openDia(int p)
	{
		this.m_iDia = p;
		// p 0 is a point's diagram and p 1 a platform's; the matching command window gets the
		// keys.
		this.m_bPointCmd = 1 - p;
		this.m_bFormCmd = p;
		this.renewDiaPos();
		// -1 means no range start is marked.
		this.m_iDiaPF = -1;
		this.m_iDiaPS = 1;
		TUWnd2.setPos(p == 0 ? this.m_iWndPointCmd : this.m_iWndFormCmd, 0);
		this.m_iState = S_DIA;
	}
	
	public void tickDia()
	{
		int r = this.checkDiaKey(this.m_iDia == 0 ? this.m_iWndPointCmd : this.m_iWndFormCmd);
		if (r < 0)
		{
			this.m_bPointCmd = this.m_bFormCmd = 0;
			this.m_iState = this.m_bCursorR != 0 ? S_CURR : S_CURM;
		}
		else if (r > 0 && this.m_iDia == 0)
		{
			// Sets the point's bit for the current slot to r - 1, 0 for Straight or 1 for Turn;
			// 144 bits per point fill its 18 bytes, as Bunki.isStraight reads them.
			this.setABit(Bunki.m_sbaDia, this.searchPointIndex() * 144 + this.m_iDiaPos, r - 1);
		}
		else if (r > 0)
		{
			// a platform must keep one departure a day (the wait loop of advanceTrain needs it)
			int o = this.m_iIdx * 144, n = 0;
			for (int i = 0; i < 144; i++)
			{
				// Counts the other slots holding 2 or more, the departures; Wait and Turn back,
				// values 0 and 1, are refused when none would be left, so if only slot 5 departs,
				// setting slot 5 to Wait is refused.
				n += i != this.m_iDiaPos && Form.m_DD[o + i] >= 2 ? 1 : 0;
			}
			if (r < 3 && n == 0)
			{
				this.msg("Need a departure");
				return;
			}
			Form.m_DD[o + this.m_iDiaPos] = (sbyte)(r - 1);
		}
		if (r > 0)
		{
			// After a setting the cursor moves on one slot, wrapping from 143 to 0.
			this.m_iDiaPos = (this.m_iDiaPos + 1) % 144;
		}
	}
	
	// texts of the windows that show settings and figures
	public void labels()
	{
		string[] o = { " off", " on" };
		this.setText(this.m_iWndCFCPut, 0, "Names" + o[this.m_sba[9] & 1]);
		this.setText(this.m_iWndCFCPut, 1, "Grid" + o[this.m_sba[11] & 1]);
		this.setText(this.m_iWndCFCPut, 2, "Blocks" + o[this.m_sba[12] & 1]);
		this.setText(this.m_iWndCFCEtc, 0, "Autosave" + o[this.m_sba[6] & 1]);
		this.setText(this.m_iWndCFCEtc, 1, "Pause" + o[this.m_sba[2] > 0 ? 1 : 0]);
		int t = this.m_iBuyTrain, n = this.m_iBuyTrainCom + 1;
		string s = "Colour";
		for (int k = 0; k < 3; k++)
		{
			// For k 0 to 2 it shows bytes 2, 1 and 0 of the colour as R, G and B, with '>' on the
			// part being edited.
			s += (this.m_iBuyTrainClr == k + 1 ? " >" : " ") + "RGB"[k] + this.getByteFromInt(this.BuyTrainClr[t], 2 - k);
		}
		this.setText(this.m_iWndBuyTrain, 0, "Type " + t);
		this.setText(this.m_iWndBuyTrain, 1, "Cars " + n);
		this.setText(this.m_iWndBuyTrain, 2, s);
		this.setText(this.m_iWndBuyTrain, 3, "Cost " + this.money(this.getCostTrain(t, n)));
		this.setText(this.m_iWndTitleLogin, 0, "ID " + this.toString(this.LoginID));
		// The password shows one star per character.
		this.setText(this.m_iWndTitleLogin, 1, "Pass " + new string('*', this.m_strlen(this.LoginPass)));
		string[] a = { "Fund ", "Assets ", "Trains ", "Stations ", "Land ", "Rails " };
		for (int k = 0; k < 6; k++)
		{
			// Row 0 is the fund, row 1 the total assets, and rows 2 to 5 m_la[3] to m_la[6].
			this.setText(this.m_iWndAssets, k, a[k] + this.money(k == 0 ? this.m_la[1] : k == 1 ? this.getAssets() : this.m_la[k + 1]));
		}
		a = new string[] { "In/Out", "Day ", "Month ", "Year " };
		for (int k = 1; k < 4; k++)
		{
			a[k] += this.money(this.m_sdwa[k - 1]) + " / " + this.money(this.m_sdwa[k + 5]);
		}
		for (int k = 0; k < 4; k++)
		{
			this.setText(this.m_iWndIncome, k, a[k]);
		}
	}
	
	public override void paint(Graphics g)
	{
		// h is a row height with margins: font 16 gives m 4 and h 24.
		int fs = this.getFontSize(), m = Math.Max(2, fs / 4), h = fs + 2 * m, W = this.getWidth(), H = this.getHeight();
		// Title menus stack from a third of the screen, game menus from the top left.
		int ox = this.m_iState < S_MAP ? W / 3 : 4, oy = this.m_iState < S_MAP ? H / 3 : 4;
		this.labels();
		if (this.m_iState < S_MAP)
		{
			int b = this.m_iWndTitleBG;
			this.setWndPos(b, 0, 0);
			TUWnd.m_iaW[b] = W;
			TUWnd.m_iaH[b] = H;
			// Centres the 13-character title, which is 13 half-heights wide.
			TUWnd.setTextX(b, 0, W / 2 - 13 * fs / 4);
			TUWnd.setTextY(b, 0, H / 6);
			TUWnd2.put(b);
		}
		else
		{
			// Following stops once the train is no longer placed.
			if (this.m_bTrainLock != 0 && Train.isArrange(this.m_iTrainIdx) == 0)
			{
				this.m_bTrainLock = 0;
			}
			this.putMap(g);
			if (this.m_bCursorR != 0)
			{
				this.putCursorR(g);
			}
			else
			{
				// The mesh cursor frame is drawn only when m_sba[5] is 0, white outside and black
				// inside.
				if (this.m_sba[5] == 0)
				{
					int x = this.getSXfromMX(this.m_swa[5]), y = this.getPYfromMY(this.m_swa[4]) - this.m_iBlockSize;
					this.m_tug.setColor(0xFFFFFF);
					g.drawRect(x, y, this.m_iBlockSize, this.m_iBlockSize);
					this.m_tug.setColor(0);
					g.drawRect(x + 1, y + 1, this.m_iBlockSize - 2, this.m_iBlockSize - 2);
				}
				this.putCoordinateR();
			}
			if (this.m_iState == S_CURM && this.m_iFY != -1)
			{
				// Mode -1 marks land to buy, -2 land to sell and -10 other regions.
				this.selectRegion(this.m_iFY, this.m_iFX, this.m_swa[4], this.m_swa[5], this.m_iCmdNow == J_BUY ? -1 : this.m_iCmdNow == J_SELL ? -2 : -10);
			}
			if (this.m_iState == S_ARROW)
			{
				this.drawArrow();
			}
			if (this.m_iState == S_CURR && this.m_iCmdNow == J_STI)
			{
				this.setWndPos(this.m_iWndStationName, 4, 4);
				this.setWndPos(this.m_iWndStationState, 4, 8 + h);
				this.setWndPos(this.m_iWndStationCmd, 4, 12 + h + 4 * fs + 2 * m);
				this.putStation();
			}
			if (this.m_iState == S_DIA)
			{
				int d = this.m_iWndDiaM, dy = this.m_iDiaSizeY, c = this.m_iDia == 0 ? this.m_iWndPointCmd : this.m_iWndFormCmd;
				this.setWndPos(d, this.m_iDiaSizeX, 4);
				// 77 slot-widths across, room for a row of 72 slots after the 3-cell margin; the
				// two rows sit 10 dy apart.
				TUWnd.m_iaW[d] = this.m_iDiaSizeX * 77;
				TUWnd.m_iaH[d] = fs + 16 * dy;
				for (int i = 0; i < 14; i++)
				{
					// Labels 0 to 6 sit on the first row and 7 to 13 on the second.
					TUWnd.setTextY(d, i, i / 7 * 10 * dy + 1);
				}
				this.setWndPos(c, this.m_iDiaSizeX, 8 + fs + 16 * dy);
				this.setWndPos(this.m_iWndStationNameS, this.m_iDiaSizeX + 6 * fs, 8 + fs + 16 * dy);
				this.setWndPos(this.m_iWndFormState, this.m_iDiaSizeX + 6 * fs, 12 + h + fs + 16 * dy);
				if (this.m_iDia == 0)
				{
					this.putPointDia();
				}
				else
				{
					this.putFormDia();
				}
				// Slot 75 shows as 12:30: 75 / 6 hours and 75 % 6 tens of minutes.
				this.setText(this.m_iWndDiaTime, 0, this.m_iDiaPos / 6 + ":" + this.m_iDiaPos % 6 + "0");
				this.setWndPos(this.m_iWndDiaTime, W - this.getWndWidth(this.m_iWndDiaTime) - 4, 8 + fs + 16 * dy);
				TUWnd2.put(this.m_iWndDiaTime);
			}
			if (this.m_bTrainLock != 0 && this.m_bPutTrainStC != 0)
			{
				TUWnd2.put(this.m_iWndTrainStateC);
			}
		}
		for (int i = 1; i < this.m_iStk; i += 2)
		{
			// Each deeper window shifts 2 fs right and 1.5 fs down; with fs 16 the second sits 32
			// and 24 pixels from the first.
			int w = this.m_iaStk[i], x = ox + i / 2 * fs * 2, y = oy + i / 2 * fs * 3 / 2;
			this.setWndPos(w, x, y);
			TUWnd2.put(w);
			if (i < this.m_iStk - 1)
			{
				continue;
			}
			// below the top window: the figures of the balance or the Yes/No of a dialog
			y += TUWnd.getTextCount(w) * fs + 2 * m + 4;
			w = this.m_iState == S_BAL ? this.m_iWndIncome : this.m_iState == S_BUY || this.m_iState == S_LOGIN ? this.m_iWndYesNo : 0;
			this.setWndPos(w, x, y);
			TUWnd2.put(w);
			if (this.m_iState == S_BUY)
			{
				this.m_tug.setColor(this.BuyTrainClr[this.m_iBuyTrain]);
				// A swatch of the colour being picked for the train.
				g.fillRect(x + 3 * fs, y + m, 2 * fs, 2 * fs);
			}
		}
		if (this.m_iState >= S_MAP)
		{
			this.setWndPos(this.m_iWndDate, 2, H - h - 2);
			this.setWndPos(this.m_iWndTime, 6 + this.getWndWidth(this.m_iWndDate), H - h - 2);
			this.setWndPos(this.m_iWndFund, W - this.getWndWidth(this.m_iWndFund) - 2, H - h - 2);
			TUWnd2.put(this.m_iWndDate);
			TUWnd2.put(this.m_iWndTime);
			TUWnd2.put(this.m_iWndFund);
			// The cost window shows only while a start point is set in a cursor state; -1 shows
			// "Cost -".
			if (this.m_iFY != -1 && this.m_iState >= S_CURR)
			{
				this.setText(this.m_iWndCost, 0, this.m_sqwCost < 0L ? "Cost -" : "Cost " + this.money(this.m_sqwCost));
				this.setWndPos(this.m_iWndCost, W - this.getWndWidth(this.m_iWndCost) - 2, H - 2 * h - 4);
				TUWnd2.put(this.m_iWndCost);
			}
			if (this.m_bAccount != 0)
			{
				this.setWndPos(this.m_iWndAccount, W / 3, H / 3);
				TUWnd2.put(this.m_iWndAccount);
			}
		}
		if (this.m_iMsgWait > 0)
		{
			this.setWndPos(this.m_iWndMsg, 2, H - 2 * h - 4);
			TUWnd2.put(this.m_iWndMsg);
		}
	}
	
	public void putDiaData(sbyte[] data, int off)
	{
		int dx = this.m_iDiaSizeX;
		int dy = this.m_iDiaSizeY;
		int x0 = TUWnd.m_iaX[this.m_iWndDiaM] + dx * 3;
		int y0 = TUWnd.m_iaY[this.m_iWndDiaM] + this.getFontSize() + dy + dy / 2;
		int[] pal = { 16777215, 16746496, 52292, 3381759, 10066329, 16777215, 16777215, 16777215 };
		int t;
		// Equal neighbouring slots are drawn as one run f..t; slots holding 0 are not drawn.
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
		// Slot p sits at column p % 72 and row p / 72 of the diagram.
		this.m_tug.m_g.drawRect(x0 + p % 144 % 72 * dx, y0 + p % 144 / 72 * 10 * dy, dx, 3 * dy);
		this.m_tug.setColor(16776960);
		// Yellow marks the slots from m_iDiaPF to p, split at row ends: with PF 70 and p 75 it
		// draws 70 to 71 and then 72 to 75.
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
		// The name window below a diagram shows the form's station, the other windows the station
		// under the cursor.
		int st = (iWnd == this.m_iWndStationNameS) ? Form.m_st[this.m_iIdx] : this.searchStationIndex();
		TUWnd.setString(iWnd, 0, Station.getName(st));
		if (iWnd == this.m_iWndStationName)
		{
			string[] a = { "Month", "Last month", "Homes", "Offices" };
			// No station gives zeros; the figures are this month, last month, homes and offices.
			int[] v = (st < 0) ? new int[4] : new int[] { Station.m_PTM[st], Station.m_PLM[st], Station.m_PDH[st], Station.m_PDO[st] };
			for (int i = 0; i < 4; i++)
			{
				TUWnd.setString(this.m_iWndStationState, i, new J_String(a[i] + " " + v[i]));
			}
		}
	}
	
	static string hm(int ms)
	{
		// 45,000,000 ms gives "12:30".
		return ms / 3600000 + ":" + (ms / 60000 % 60).ToString("00");
	}
	
	public void putFormState(int iWnd)
	{
		int fo = this.m_iIdx;
		int n = Form.m_ari[fo];
		long a = Form.m_arp[fo];
		// Total length in hundredths, shown divided by 100 with "m".
		TUWnd.setString(iWnd, 0, new J_String(FoBuild.getFormTotalLength(fo) / 100 + "m"));
		TUWnd.setString(iWnd, 1, new J_String(n < 0 ? "-" : "Train " + (n + 1)));
		// m_arp holds two times of day in ms, in the high and the low 32 bits; a low 0 leaves the
		// second time blank.
		TUWnd.setString(iWnd, 2, new J_String(n < 0 ? "-" : hm((int)(a >> 32)) + "-" + ((int)a == 0 ? "" : hm((int)a))));
	}
	
	public int takeTrain_main(int by, int bx, int l, int t)
	{
		// Argument order differs: l and t are passed on as t and l.
		return Block.takeOut(by, bx, t, l);
	}
	
	public void putTrainRS(int n)
	{
		this.m_tug.setColor(Train.m_Clr[n]);
		int w = Math.Max(3, this.m_iBlockSize * 2 / 5);
		for (int c = 0; c < Train.m_rc[n]; c++)
		{
			// Cars are drawn from 1/20 to 19/20 of the way between points c and c + 1, leaving a
			// gap between cars; a difference of 200 steps by 10.
			int ay = Train.getRY(n, c), ax = Train.getRX(n, c), dy = (Train.getRY(n, c + 1) - ay) / 20, dx = (Train.getRX(n, c + 1) - ax) / 20;
			this.m_tug.drawLineD(this.getSXfromRX(ax + dx), this.getPYfromRY(ay + dy), this.getSXfromRX(ax + dx * 19), this.getPYfromRY(ay + dy * 19), w);
		}
		this.m_tug.setColor(16777215);
		// A 3 by 3 white dot marks the head.
		this.m_tug.m_g.fillRect(this.getSXfromRX(Train.getRX(n, 0)) - 1, this.getPYfromRY(Train.getRY(n, 0)) - 1, 3, 3);
	}
	
	public void putTrainList()
	{
		// Fills rows until the window has no more; rows start at train m_iTrainS.
		for (int c = 0; TUWnd.getText(this.m_iWndTrainList, c) != -1; c++)
		{
			int k = this.m_iTrainS + c;
			string s = (k + 1).ToString("D2") + " ---";
			if (k < Train.size() && Train.m_n[k] >= 0)
			{
				// Speed m_SP * 9 / 2500 gives km/h, so 2500 shows 9; a train with negative speed
				// and a next form shows that form's station instead.
				s = s.Substring(0, 3) + "T" + Train.m_Typ[k] + " x" + Train.m_rc[k] + " " + (Train.isArrange(k) == 0 ? "not placed" : Train.m_SP[k] < 0 && Train.m_NF[k] >= 0 ? Station.getName(Form.m_st[Train.m_NF[k]]).ToString() : Train.m_SP[k] * 9 / 2500 + "km/h");
			}
			TUWnd.setString(this.m_iWndTrainList, c, new J_String(s));
		}
	}
	
	// n = slot (0-1 manual, 2 auto); s != 0 also uploads the save to the game server
	public byte saveGame(int n, int s)
	{
		string path = TUFile.getPath("save" + n + ".dat");
		try
		{
			// Written to a .tmp file first and then swapped in, so a failed write leaves the old
			// save as it was.
			using (FileStream fs = new FileStream(path + ".tmp", FileMode.Create))
			{
				DataOutputStream dos = new DataOutputStream(fs);
				foreach (MTP m in this.getSaveAry())
				{
					this.SPWrite(dos, m);
				}
				dos.flush();
				dos.close();
			}
			File.Delete(path);
			File.Move(path + ".tmp", path);
		}
		catch (Exception)
		{
			return 0;
		}
		// The upload sends the file just written; a failed upload gives 0 even though the local
		// save stands.
		if (s != 0 && this.postNet("save", new J_String(n.ToString()), File.ReadAllBytes(path)) == 0)
		{
			return 0;
		}
		// m_lSaveDT is set only when everything succeeded.
		this.m_lSaveDT = this.m_la[0];
		return 1;
	}
	
	// A damaged or missing file leaves the game as it is and gives 0.
	public byte loadGame(int n)
	{
		MTP[] a = this.getSaveAry();
		foreach (MTP m in a)
		{
			// Each record gets an empty array of its own type so reading fills new arrays; the
			// live tables stay as they are until setSaveAry.
			m.sb = m.sb == null ? null : new sbyte[0];
			m.sw = m.sw == null ? null : new short[0];
			m.sdw = m.sdw == null ? null : new int[0];
			m.sqw = m.sqw == null ? null : new long[0];
		}
		try
		{
			byte[] b = File.ReadAllBytes(TUFile.getPath("save" + n + ".dat"));
			DataInputStream dis = new DataInputStream(new MemoryStream(b));
			int total = 0;
			foreach (MTP m in a)
			{
				total += this.SPRead(dis, m);
			}
			// The file must be used up exactly, the first four records must have their fixed
			// lengths, and the map types must number height times width from the saved m_swa.
			if (total != b.Length || a[0].sb.Length != 18 || a[1].sw.Length != 6 || a[2].sdw.Length != 18 || a[3].sqw.Length != 13 || a[4].sb.Length != a[1].sw[0] * a[1].sw[1])
			{
				return 0;
			}
		}
		catch (Exception)
		{
			return 0;
		}
		// Applied only after every check passed.
		this.setMapSize(a[1].sw[0], a[1].sw[1]);
		this.setSaveAry(a);
		this.setMapIdxAll();
		for (int i = 0; i < StBuild.size(); i++)
		{
			if (StBuild.isValid(i) != 0)
			{
				// Block data for station buildings is rebuilt: mesh (23, 41) is block (4, 8).
				this.addBlockP(StBuild.m_my[i] / 5, StBuild.m_mx[i] / 5, 8);
			}
		}
		this.m_iBeforeYear = 0;
		this.putDT();
		this.m_lSaveDT = this.m_la[0];
		this.setFund();
		this.renewBlockSize(0);
		return 1;
	}
	
	public byte login()
	{
		this.m_bLogin = this.postNet("login", null, null);
		return (byte)this.m_bLogin;
	}
	
	// Posts the header (ID, password, cmd), a NUL and the data; 1 when the server answers 200.
	public unsafe byte postNet(string cmd, J_String prm, byte[] data)
	{
		J_String h = null;
		// The NUL-terminated ASCII bytes stay pinned only while getPostHed takes their pointers.
		fixed (sbyte* apl = this.toSByteZ("rail"), c = this.toSByteZ(cmd))
		{
			this.getPostHed(ref h, apl, c, prm);
		}
		try
		{
			HttpConnection hc = new HttpConnection(TUFile.m_sURL);
			hc.setRequestMethod("POST");
			DataOutputStream dos = hc.openDataOutputStream();
			sbyte[] b = h.getBytes();
			dos.write(b, 0, b.Length);
			dos.writeByte(0);
			if (data != null)
			{
				dos.write((sbyte[])(Array)data, 0, data.Length);
			}
			dos.flush();
			this.saveGameNet_read_close(hc);
			return (byte)(hc.getResponseCode() == 200 ? 1 : 0);
		}
		catch (Exception)
		{
			// Any exception, a network failure included, gives 0.
			return 0;
		}
	}
	
	public sbyte[] toSByteZ(string s)
	{
		// The trailing NUL ends the C string; non-ASCII characters turn into '?'.
		return (sbyte[])(Array)Encoding.ASCII.GetBytes(s + "\0");
	}
	
	// The saved records in setSaveAry's order.
	public MTP[] getSaveAry()
	{
		// loadGame checks records 0 to 4 by position, so a record put in front of them would shift
		// those checks.
		return new MTP[]
		{
			new MTP("m_sba", this.m_sba),
			new MTP("m_swa", this.m_swa),
			new MTP("m_sdwa", this.m_sdwa),
			new MTP("m_la", this.m_la),
			new MTP("m_sbaMapTyp", this.m_sbaMapTyp),
			new MTP("Block.m_sw", Block.m_sw),
			new MTP("BuyTrainClr", this.BuyTrainClr),
			new MTP("Bunki.m_sbaDia", Bunki.m_sbaDia),
			new MTP("Bunki.m_z", Bunki.m_z),
			new MTP("Bunki.m_y", Bunki.m_y),
			new MTP("Bunki.m_x", Bunki.m_x),
			new MTP("Bunki.m_my", Bunki.m_my),
			new MTP("Bunki.m_mx", Bunki.m_mx),
			new MTP("Station.m_y", Station.m_y),
			new MTP("Station.m_x", Station.m_x),
			new MTP("Station.m_PDH", Station.m_PDH),
			new MTP("Station.m_PDO", Station.m_PDO),
			new MTP("Station.m_PLM", Station.m_PLM),
			new MTP("Station.m_PTM", Station.m_PTM),
			new MTP("Station.m_sName", Station.m_sName),
			new MTP("Train.m_n", Train.m_n),
			new MTP("Train.m_rc", Train.m_rc),
			new MTP("Train.m_rs", Train.m_rs),
			new MTP("Train.m_re", Train.m_re),
			new MTP("Train.m_NF", Train.m_NF),
			new MTP("Train.m_NP", Train.m_NP),
			new MTP("Train.m_aSS", Train.m_aSS),
			new MTP("Train.m_aPaH", Train.m_aPaH),
			new MTP("Train.m_aPaO", Train.m_aPaO),
			new MTP("Train.m_aMS", Train.m_aMS),
			new MTP("Train.m_SP", Train.m_SP),
			new MTP("Train.m_Typ", Train.m_Typ),
			new MTP("Train.m_Clr", Train.m_Clr),
			new MTP("Train.m_IncomeD", Train.m_IncomeD),
			new MTP("Train.m_IncomeM", Train.m_IncomeM),
			new MTP("Train.m_IncomeY", Train.m_IncomeY),
			new MTP("Train_rs.m_ac", Train_rs.m_ac),
			new MTP("Train_rs.m_ari", Train_rs.m_ari),
			new MTP("Train_rs.m_arp", Train_rs.m_arp),
			new MTP("Train_rs.m_gym", Train_rs.m_gym),
			new MTP("Train_rs.m_az", Train_rs.m_az),
			new MTP("Train_rs.m_ay", Train_rs.m_ay),
			new MTP("Train_rs.m_ax", Train_rs.m_ax),
			new MTP("Rail.m_iFZ", Rail.m_iFZ),
			new MTP("Rail.m_iFY", Rail.m_iFY),
			new MTP("Rail.m_iFX", Rail.m_iFX),
			new MTP("Rail.m_iTZ", Rail.m_iTZ),
			new MTP("Rail.m_iTY", Rail.m_iTY),
			new MTP("Rail.m_iTX", Rail.m_iTX),
			new MTP("Rail.m_iHS", Rail.m_iHS),
			new MTP("Rail.m_iSS", Rail.m_iSS),
			new MTP("Rail.m_iSE", Rail.m_iSE),
			new MTP("Form.m_st", Form.m_st),
			new MTP("Form.m_ari", Form.m_ari),
			new MTP("Form.m_arp", Form.m_arp),
			new MTP("Form.m_DD", Form.m_DD),
			new MTP("FoBuild.m_fo", FoBuild.m_fo),
			new MTP("FoBuild.m_ri", FoBuild.m_ri),
			new MTP("FoBuild.m_fz", FoBuild.m_fz),
			new MTP("FoBuild.m_fy", FoBuild.m_fy),
			new MTP("FoBuild.m_fx", FoBuild.m_fx),
			new MTP("FoBuild.m_tz", FoBuild.m_tz),
			new MTP("FoBuild.m_ty", FoBuild.m_ty),
			new MTP("FoBuild.m_tx", FoBuild.m_tx),
			new MTP("FoBuild.m_gym", FoBuild.m_gym),
			new MTP("StBuild.m_st", StBuild.m_st),
			new MTP("StBuild.m_my", StBuild.m_my),
			new MTP("StBuild.m_mx", StBuild.m_mx),
			new MTP("StBuild.m_gym", StBuild.m_gym),
			new MTP("Building.m_type", Building.m_type),
			new MTP("Building.m_my", Building.m_my),
			new MTP("Building.m_mx", Building.m_mx),
			new MTP("Building.m_id", Building.m_id),
			new MTP("Heisoku.m_ti", Heisoku.m_ti),
			new MTP("Heisoku.m_si0", Heisoku.m_si0),
			new MTP("Heisoku.m_si1", Heisoku.m_si1),
			new MTP("Antenna.m_t", Antenna.m_t),
			new MTP("Antenna.m_z", Antenna.m_z),
			new MTP("Antenna.m_y", Antenna.m_y),
			new MTP("Antenna.m_x", Antenna.m_x),
			new MTP("Signal.m_st", Signal.m_st),
			new MTP("Road.m_sb", Road.m_sb),
			new MTP("Road.m_my", Road.m_my),
			new MTP("Road.m_mx", Road.m_mx),
			new MTP("Road.m_vy", Road.m_vy),
			new MTP("Road.m_vx", Road.m_vx)
		};
	}
	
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
		// Five quads of 13 ints each: a count of 4, then four vertices of three coordinates.
		int[] ia = new int[65];
		for (int i = 0, j = 0; i < 65; i++)
		{
			if (i % 13 == 0)
			{
				ia[i] = 4;
				continue;
			}
			// Coordinate j % 3 scales by a, b or z: with a = b = 45 and z = 20 the first vertex
			// (1, -1, 1) becomes (45, -45, 20).
			ia[i] = g[j] * (j % 3 == 0 ? a : (j % 3 == 1 ? b : z));
			j++;
		}
		return ia;
	}
	
	public Primitive createPrimitive(int t, int p)
	{
		int s = 45;
		int z = 20;
		// Types 9 to 20 get half-size 40 and heights 20 to 108 in steps of 8; types 21 to 32 get
		// 46 and heights 40 to 304 in steps of 24; any other type keeps 45 and 20.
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
		// m_la[11] and m_la[12] hold the view centre in thousandths; /1000 gives R units and /100
		// the mesh.
		int y = (int)(this.m_la[11] / 1000L);
		int x = (int)(this.m_la[12] / 1000L);
		Renderer.begin(this.m_g, this.getWidth(), this.getHeight(), this.m_sba[5], y + (int)this.get3DPosY(), x + (int)this.get3DPosX(), y, x);
		int my = y / 100;
		int mx = x / 100;
		// Buildings are placed in the 33 by 33 meshes around the centre, each at its mesh centre.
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
				// Each car of every placed train goes at its own point in the train's colour.
				Renderer.putCar(this.m_prTrain1, Train.getRCY(n, c), Train.getRCX(n, c));
			}
		}
		this.m_bPutRail3D = 0;
	}
}
