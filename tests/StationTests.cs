/*
 * Tests town creation, stations, platforms, land trade and town growth on a 128 x 128 map from
 * createMap with 10,000,000 in funds. The helpers count meshes whose type lies in a range and sum
 * Block.m_iHP. They also find a 12 x 12 square of type-2 meshes to build on, and build a station
 * at the cursor held in m_swa[4] and m_swa[5]. station() turns the StBuild index from
 * constructStation into its station number, or gives -1 when the build fails.
 */
using System;
using Xunit;

public class StationTests
{
	// a new game: the canvas constructor empties every table (X.resize(0), Bunki.init, Block.init(0))
	static MainCanvas game()
	{
		MainCanvas cv = Fixture.canvas();
		cv.setMapSize(128, 128);
		cv.createMap();
		cv.m_la[1] = 10000000L;
		return cv;
	}
	
	static int count(MainCanvas cv, int lo, int hi)
	{
		int n = 0;
		for (int y = 0; y < 128; y++)
		{
			for (int x = 0; x < 128; x++)
			{
				int t = cv.getMapTyp(y, x);
				n += (t >= lo && t <= hi) ? 1 : 0;
			}
		}
		return n;
	}
	
	static int hp()
	{
		int n = 0;
		foreach (int v in Block.m_iHP)
		{
			n += v;
		}
		return n;
	}
	
	// first field mesh of a 12 x 12 square of fields, scanning from (y, x)
	static int[] field(MainCanvas cv, int y0)
	{
		// y and x stop at 115 so the square stays on the map, and i / 12 and i % 12 step through
		// its rows and columns. The scan returns null when no square is all type 2.
		for (int y = y0; y < 116; y++)
		{
			for (int x = 0; x < 116; x++)
			{
				bool ok = true;
				for (int i = 0; i < 144 && ok; i++)
				{
					ok = cv.getMapTyp(y + i / 12, x + i % 12) == 2;
				}
				if (ok)
				{
					return new int[] { y, x };
				}
			}
		}
		return null;
	}
	
	static int station(MainCanvas cv, int y, int x)
	{
		cv.m_swa[4] = (short)y;
		cv.m_swa[5] = (short)x;
		int b = cv.constructStation();
		return b < 0 ? -1 : StBuild.m_st[b];
	}
	
	[Fact]
	public void CreateMapMakesATown()
	{
		MainCanvas cv = game();
		// createMap places 64 meshes of types 9 to 20, 24 of types 21 to 32, and more than 1000 of
		// type 3. The cursor lands within 6 meshes of a town building.
		Assert.Equal(64, count(cv, 9, 20));
		Assert.Equal(24, count(cv, 21, 32));
		Assert.True(count(cv, 3, 3) > 1000);
		int y = cv.m_swa[4];
		int x = cv.m_swa[5];
		Assert.True(cv.getMapTyp(y, x) >= 0);
		int t = 0;
		for (int i = -6; i <= 6; i++)
		{
			for (int j = -6; j <= 6; j++)
			{
				t = Math.Max(t, cv.getMapTyp(y + i, x + j));
			}
		}
		Assert.True(t >= 9);
		Assert.True(cv.getMapVal_myx(y, x) > 0);
		// 88 buildings remain once rows with a negative type are left out.
		Assert.Equal(88, Building.size() - Array.FindAll(Building.m_type, v => v < 0).Length);
	}
	
	[Fact]
	public void BuildAndRemoveAStation()
	{
		MainCanvas cv = game();
		int[] p = field(cv, 0);
		long f = cv.m_la[1];
		int lv = cv.getLandValue_myx(p[0], p[1]);
		int st = station(cv, p[0], p[1]);
		Assert.Equal(8, cv.getMapTyp(p[0], p[1]));
		Assert.Equal(st, StBuild.m_st[cv.getMapIdx(p[0], p[1])]);
		Assert.Equal(1, Station.isValid(st));
		Assert.Equal(st, Station.searchIndex_myx(p[0], p[1]));
		// Building charges 5000 plus the mesh's land value, and removing it charges a further
		// 1000.
		Assert.Equal(f - 5000 - lv, cv.m_la[1]);
		Assert.Equal(4, Road.size());
		Assert.Equal("St." + (st + 1), cv.getStationName(p[0], p[1]).ToString());
		cv.removeStBuild();
		Assert.Equal(0, cv.getMapTyp(p[0], p[1]));
		Assert.Equal(0, Station.isValid(st));
		Assert.Equal(f - 6000 - lv, cv.m_la[1]);
	}
	
	[Fact]
	public void StationsJoinNeighbours()
	{
		MainCanvas cv = game();
		int[] p = field(cv, 0);
		int a = station(cv, p[0], p[1]);
		// A station one mesh away diagonally joins station a, while one three meshes away starts a
		// new station. After a's first building is removed, a stays valid and its y moves to the
		// row of the building that remains.
		int b = station(cv, p[0] + 1, p[1] + 1);
		int c = station(cv, p[0] + 3, p[1]);
		Assert.Equal(a, b);
		Assert.NotEqual(a, c);
		cv.m_swa[4] = (short)p[0];
		cv.m_swa[5] = (short)p[1];
		cv.removeStBuild();
		Assert.Equal(1, Station.isValid(a));
		Assert.Equal(p[0] + 1, Station.m_y[a]);
		Station.m_max = 2;
		// With m_max lowered to 2 and two stations in use, a distant station cannot be made.
		Assert.Equal(-1, station(cv, p[0] + 6, p[1] + 6));
	}
	
	[Fact]
	public void BuildAndRemoveAPlatform()
	{
		MainCanvas cv = game();
		int[] p = field(cv, 0);
		// Rail units are mesh times 100, so this rail runs along mesh row p[0]+5 from column p[1]
		// to p[1]+10.
		int y = p[0] * 100 + 500;
		int x = p[1] * 100;
		cv.constructRail(0, y, x, 0, y, x + 1000);
		cv.m_iFZ = 0;
		cv.m_iFY = y;
		cv.m_iFX = x + 200;
		// m_iFZ/m_iFY/m_iFX and m_sdwa[12..14] hold the platform's two ends, 300 units apart, and
		// renewCostForm prices the platform at 30000.
		cv.m_sdwa[12] = 0;
		cv.m_sdwa[13] = y;
		cv.m_sdwa[14] = x + 500;
		cv.renewCostForm();
		Assert.Equal(30000L, cv.m_sqwCost);
		long f = cv.m_la[1];
		int b = cv.constructFoBuild();
		int fo = FoBuild.m_fo[b];
		int s = Form.m_st[fo];
		Assert.Equal(f - 30000, cv.m_la[1]);
		Assert.Equal(1, Station.isValid(s));
		Assert.Equal(fo, cv.getMapIdx(p[0] + 5, p[1] + 3));
		Assert.Equal(30000, FoBuild.getFormTotalLength(fo));
		Assert.Equal(2, Form.getDD(fo, 143));
		// A station built next to the platform turns out to be the platform's own station.
		Assert.Equal(s, station(cv, p[0] + 6, p[1] + 2));
		cv.m_iFX = x + 500;
		cv.m_sdwa[14] = x + 700;
		cv.renewCostForm();
		// A second stretch from x+500 to x+700, touching the first, joins the same Form.
		int b2 = cv.constructFoBuild();
		Assert.Equal(fo, FoBuild.m_fo[b2]);
		// renewCostRForm prices removing the selected stretch at 1000. Removing it drops only that
		// FoBuild and clears its meshes. Removing the first stretch then ends the Form, while the
		// station stays with its y at p[0]+6.
		cv.renewCostRForm();
		Assert.Equal(1000L, cv.m_sqwCost);
		cv.removeFoBuild();
		Assert.Equal(0, FoBuild.isValid(b2));
		Assert.Equal(1, Form.isValid(fo));
		Assert.Equal(-1, cv.getMapIdx(p[0] + 5, p[1] + 6));
		cv.m_iFX = x + 200;
		cv.m_sdwa[14] = x + 500;
		cv.renewCostRForm();
		cv.removeFoBuild();
		Assert.Equal(0, Form.isValid(fo));
		Assert.Equal(p[0] + 6, Station.m_y[s]);
	}
	
	[Fact]
	public void BuyAndSellLand()
	{
		MainCanvas cv = game();
		int y = cv.m_swa[4];
		int x = cv.m_swa[5];
		long price = 0L;
		int value = 0;
		for (int i = y - 3; i <= y + 3; i++)
		{
			for (int j = x - 3; j <= x + 3; j++)
			{
				price += cv.getPrice(i, j);
				value += cv.getLandValue_myx(i, j);
			}
		}
		long f = cv.m_la[1];
		cv.m_iFY = y - 3;
		cv.m_iFX = x - 3;
		cv.m_swa[4] = (short)(y + 3);
		cv.m_swa[5] = (short)(x + 3);
		// Buying the 7 x 7 square around the cursor charges the sum of getPrice. All 49 meshes
		// become type 0, and their land values are added to m_la[5].
		cv.buyTochi();
		Assert.Equal(f - price, cv.m_la[1]);
		Assert.Equal(49, count(cv, 0, 0));
		Assert.Equal(value, (int)cv.m_la[5]);
		cv.sellTochi();
		// Selling returns 95 percent of that value with integer division and turns the meshes into
		// type 1.
		Assert.Equal(f - price + value * 95L / 100, cv.m_la[1]);
		Assert.Equal(49, count(cv, 1, 1));
		// getPrice exceeds the land value by 0 on type 1, by 100 on type 3 and by 1200 on type 10.
		Assert.Equal(0, cv.getPrice(y, x) - cv.getLandValue_myx(y, x));
		cv.setMapTyp(y, x, 3);
		Assert.Equal(100, cv.getPrice(y, x) - cv.getLandValue_myx(y, x));
		cv.setMapTyp(y, x, 10);
		Assert.Equal(1200, cv.getPrice(y, x) - cv.getLandValue_myx(y, x));
	}
	
	[Fact]
	public void TownGrowsNearABusyStation()
	{
		MainCanvas cv = game();
		int st = station(cv, cv.m_swa[4], cv.m_swa[5]);
		int h = hp();
		for (int i = 0; i < 400; i++)
		{
			// m_PDH is held at 100000 before every develop call. After 400 calls the blocks hold
			// more than 20 extra HP and some meshes of types 5 to 7 appear.
			Station.m_PDH[st] = 100000;
			cv.develop();
		}
		Assert.True(hp() > h + 20);
		Assert.True(count(cv, 5, 7) > 0);
		// renewMonth moves m_PTM into m_PLM and clears m_PTM.
		Station.m_PTM[st] = 7;
		Station.renewMonth();
		Assert.Equal(7, Station.m_PLM[st]);
		Assert.Equal(0, Station.m_PTM[st]);
	}
	
	[Fact]
	public void BlockPoolsAndDecline()
	{
		MainCanvas cv = game();
		int by = cv.m_swa[4] / 5;
		int bx = cv.m_swa[5] / 5;
		// c is 48 times the block's HP. resHInRest starts at c and falls by what addHIn puts in.
		int c = Block.m_iHP[by * Sub.m_iBX + bx] * 48;
		Assert.True(c > 0);
		Assert.Equal(c, Block.resHInRest(by, bx));
		Block.addHIn(by, bx, 50);
		Assert.Equal(c - 50, Block.resHInRest(by, bx));
		// takeOut with a last argument of 0 gives a third of c once, then 0, and a block row of -1
		// gives 0.
		Assert.Equal(c / 3, Block.takeOut(by, bx, 0, 0));
		Assert.Equal(0, Block.takeOut(by, bx, 0, 0));
		Assert.Equal(0, Block.takeOut(-1, bx, 0, 0));
		Block.restore();
		// After restore, getHIn is 50 minus c/24 rounded up; for example c 480 gives 50 - 20 = 30.
		// takeOut with a last argument of 1 then gives a sixth of c.
		Assert.Equal(50 - (c + 23) / 24, Block.getHIn(by, bx));
		Assert.Equal(c / 6, Block.takeOut(by, bx, 0, 1));
		int n = count(cv, 9, 32);
		for (int i = 0; i < 4000; i++)
		{
			// 4000 calls of renewPassenger(0) drive getHIn down to -48 times HP. Meshes of types 9
			// to 32 become fewer, and type 1 land appears.
			cv.renewPassenger(0);
		}
		Assert.Equal(-48 * Block.m_iHP[by * Sub.m_iBX + bx], Block.getHIn(by, bx));
		Assert.True(count(cv, 9, 32) < n);
		Assert.True(count(cv, 1, 1) > 0);
	}
}
