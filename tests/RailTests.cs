/*
 * Tests laying rails, heights, signals, points and region removal on a map from Fixture.map with
 * 100,000,000 in funds. Fixture.lay takes a z,y,x start and a y,x end, with an optional height
 * argument. The tests then read the static tables Rail, Heisoku, Bunki and Signal together with
 * the map types, and each test builds its own game first. row() looks up a rail's table index from
 * its two ends at height 0 and gives -1 when no rail matches.
 */
using System;
using Xunit;

public class RailTests
{
	static MainCanvas game()
	{
		return Fixture.map(100000000);
	}
	
	// main line (1000,1000)-(1000,1600) and a branch leaving (1000,1200) toward (1200,1600)
	static MainCanvas branch()
	{
		MainCanvas cv = game();
		Fixture.lay(cv, 0, 1000, 1000, 1000, 1600);
		Fixture.lay(cv, 0, 1000, 1200, 1200, 1600);
		return cv;
	}
	
	static int row(int fy, int fx, int ty, int tx)
	{
		return Rail.searchIndex(0, fy, fx, 0, ty, tx);
	}
	
	[Fact]
	public void LayGroundBuysLandAndTakesCost()
	{
		MainCanvas cv = game();
		Fixture.lay(cv, 0, 1000, 1000, 1000, 1500);
		// The 500-unit rail costs 250, which is shown in m_sqwCost and taken from m_la[1].
		Assert.Equal(250, cv.m_sqwCost);
		Assert.Equal(100000000 - 250, cv.m_la[1]);
		Assert.Equal(new[] { 0, 1000, 1000 }, new[] { Rail.m_iFZ[0], Rail.m_iFY[0], Rail.m_iFX[0] });
		Assert.Equal(new[] { 0, 1000, 1500 }, Rail.getEndZYX(0));
		Assert.Equal(0, Rail.isElevated(0));
		// The rail at y 1000 runs from x 1000 to 1500, so meshes 10 to 14 of row 10 become type 4.
		// The end mesh 15 and row 9 stay 0.
		for (int mx = 10; mx < 15; mx++)
		{
			Assert.Equal(4, cv.getMapTyp(10, mx));
		}
		Assert.Equal(0, cv.getMapTyp(10, 15));
		Assert.Equal(0, cv.getMapTyp(9, 10));
		Assert.Equal(1, Heisoku.size());
	}
	
	[Fact]
	public void ElevatedClimbsThenStaysLevel()
	{
		MainCanvas cv = game();
		Fixture.lay(cv, 0, 1000, 1300, 1000, 1600);
		// Height argument 5 over the 300-unit stretch gives an end at z 15 and a cost of 150. getZ
		// at x 1200 reads 10, so the height grows along the rail.
		Fixture.lay(cv, 0, 1000, 1000, 1000, 1300, 5);
		Assert.Equal(150, cv.m_sqwCost);
		Assert.Equal(new[] { 15, 1000, 1300 }, Rail.getEndZYX(1));
		Assert.Equal(10, Rail.getZ(1, 1000, 1200));
		Assert.Equal(1, Rail.isElevated(1));
		// Laying from z 15 with height 0 keeps the end at 15. This rail becomes connection 0 of
		// rail 1.
		Fixture.lay(cv, 15, 1000, 1300, 1000, 1600, 0);
		Assert.Equal(new[] { 15, 1000, 1600 }, Rail.getEndZYX(2));
		Assert.Equal(2, Heisoku.size());
		Assert.Equal(2, Rail.getConnect(1, 0));
	}
	
	[Fact]
	public void RemoveRegionErasesRailsPointsSignalsAndLand()
	{
		MainCanvas cv = branch();
		cv.setSignal(0, 1000, 1400);
		Assert.Equal(0, Bunki.searchIndex(10, 12));
		// The region for removeRail has one corner in m_iFY/m_iFX at mesh (9,9) and the other in
		// m_swa[4]/m_swa[5] at (12,16). getRailListM gathers the rails before removeRail erases
		// them.
		cv.m_iFY = 9;
		cv.m_iFX = 9;
		cv.m_swa[4] = 12;
		cv.m_swa[5] = 16;
		cv.m_iaRailList = cv.getRailListM(0, 0, 1);
		long fund = cv.m_la[1];
		cv.removeRail(0, 1);
		for (int k = 0; k < Rail.size(); k++)
		{
			Assert.Equal(0, Rail.isValid(k));
		}
		Assert.Equal(-1, Bunki.searchIndex(10, 12));
		Assert.Equal(-1, Bunki.m_y[0]);
		Assert.True(Array.TrueForAll(Signal.m_st, s => s < 0));
		Assert.Equal(0, Heisoku.size());
		for (int my = 9; my <= 12; my++)
		{
			for (int mx = 9; mx <= 16; mx++)
			{
				Assert.Equal(0, cv.getMapTyp(my, mx));
			}
		}
		// Funds end lower, so the removal is charged.
		Assert.True(cv.m_la[1] < fund);
	}
	
	[Fact]
	public void SignalSplitsSectionShowsOccupancyAndErases()
	{
		MainCanvas cv = game();
		Fixture.lay(cv, 0, 1000, 1000, 1000, 1500);
		long fund = cv.m_la[1];
		cv.setSignal(0, 1000, 1200);
		// A signal costs 1000. A second setSignal at the same spot is checked below to cost
		// nothing more.
		Assert.Equal(fund - 1000, cv.m_la[1]);
		int a = row(1000, 1000, 1000, 1200), b = row(1000, 1200, 1000, 1500);
		Assert.True(a >= 0 && b >= 0);
		Assert.Equal(2, Heisoku.size());
		Assert.NotEqual(Rail.m_iHS[a], Rail.m_iHS[b]);
		// getSignal finds a signal both for a with bit 16384 set and for b as it is.
		int sa = Rail.getSignal(a | 16384), sb = Rail.getSignal(b);
		Assert.True(sa >= 0 && sb >= 0);
		// renewSignal works from each section's m_ti value. With 3 in b's section, b's signal
		// shows 0, and with -1 in a's section, a's signal shows 5.
		Heisoku.m_ti[Rail.m_iHS[b]] = 3;
		Heisoku.m_ti[Rail.m_iHS[a]] = -1;
		Heisoku.renewSignal();
		Assert.Equal(0, Signal.m_st[sb]);
		Assert.Equal(5, Signal.m_st[sa]);
		cv.setSignal(0, 1000, 1200);
		Assert.Equal(fund - 1000, cv.m_la[1]);
		// Erasing the signal clears it in both tables and leaves one section, which keeps the m_ti
		// value 3 at index 0.
		cv.eraseSignal(0, 1000, 1200);
		Assert.Equal(-1, Rail.getSignal(b));
		Assert.Equal(-1, Signal.m_st[sb]);
		Assert.Equal(0, Antenna.isValid(0));
		Assert.Equal(1, Heisoku.size());
		Assert.Equal(3, Heisoku.m_ti[0]);
	}
	
	[Fact]
	public void BranchMakesPointFoundUnderCursor()
	{
		MainCanvas cv = branch();
		Assert.Equal(3, Rail.size());
		// searchPointIndex reads y from m_sdwa[13] and x from m_sdwa[14]. The branch start
		// (1000,1200) holds a point, while (1000,1000) has none.
		cv.m_sdwa[13] = 1000;
		cv.m_sdwa[14] = 1200;
		int p = cv.searchPointIndex();
		Assert.True(p >= 0);
		int[] at = { 0, 1000, 1200 };
		// Each point owns 144 bits of m_sbaDia, which is 18 bytes. Setting bit 5 makes slot 5 not
		// straight while slot 4 stays straight.
		cv.setABit(Bunki.m_sbaDia, p * 144 + 5, 1);
		Assert.Equal(0, Bunki.isStraight(at, 5));
		Assert.Equal(1, Bunki.isStraight(at, 4));
		Assert.Equal(1, cv.toASBFromABit(Bunki.m_sbaDia, p * 18, 18)[5]);
		cv.m_sdwa[14] = 1000;
		Assert.Equal(-1, cv.searchPointIndex());
	}
	
	[Fact]
	public void ConnectGivesStraightFirstThenBranch()
	{
		branch();
		int a = row(1000, 1000, 1000, 1200), b = row(1000, 1200, 1000, 1600), c = row(1000, 1200, 1200, 1600);
		// From a, connection 0 is the straight rail b and connection 1 is the branch c. With bit
		// 16384 set, c leads only to a, and a leads nowhere.
		Assert.Equal(b, Rail.getConnect(a, 0));
		Assert.Equal(c, Rail.getConnect(a, 1));
		Assert.Equal(a | 16384, Rail.getConnect(c | 16384, 0));
		Assert.Equal(-1, Rail.getConnect(c | 16384, 1));
		Assert.Equal(-1, Rail.getConnect(a | 16384, 0));
		Assert.Equal(1, Heisoku.size());
	}
	
	[Fact]
	public void SectionsJoinEndToEndOnlyAtEqualHeight()
	{
		MainCanvas cv = game();
		Fixture.lay(cv, 0, 1000, 1000, 1000, 1300);
		Fixture.lay(cv, 0, 1000, 1300, 1000, 1600);
		Fixture.lay(cv, 0, 1000, 1600, 1000, 1900);
		Assert.Equal(1, Heisoku.size());
		Fixture.lay(cv, 0, 1000, 1900, 1000, 2200, 5);
		Assert.Equal(1, Heisoku.size());
		// A rail starting at z 5 above the ground end at (1000,1000) does not join that section,
		// which makes a second section.
		Fixture.lay(cv, 5, 1000, 1000, 1300, 1000, 0);
		Assert.Equal(2, Heisoku.size());
		cv.m_iFY = cv.m_iFX = 13;
		cv.m_swa[4] = 10;
		cv.m_swa[5] = 14;
		cv.m_iaRailList = cv.getRailListM(0, 0, 1);
		// Removing the rail in row 10, meshes 13 to 14, splits the first section in two, leaving
		// three sections.
		cv.removeRail(0, 1);
		Assert.Equal(-1, row(1000, 1300, 1000, 1600));
		Assert.Equal(3, Heisoku.size());
		Assert.NotEqual(Rail.m_iHS[row(1000, 1000, 1000, 1300)], Rail.m_iHS[row(1000, 1600, 1000, 1900)]);
	}
	
	[Fact]
	public void ExtendStopsBeforeSteepCrossingButPassesShallow()
	{
		MainCanvas cv = game();
		Fixture.lay(cv, 0, 1000, 1000, 1000, 1600);
		Fixture.lay(cv, 0, 800, 1300, 1200, 1300);
		// The cross rail from y 800 toward 1200 stops at y 900, and the one toward the main line's
		// end stops at 1100. The diagonal from (900,1000) crosses at (1000,1200) yet is laid to
		// its full end with no point made there.
		Assert.Equal(new[] { 0, 900, 1300 }, Rail.getEndZYX(1));
		Fixture.lay(cv, 0, 1300, 1600, 1000, 1600);
		Assert.Equal(new[] { 0, 1100, 1600 }, Rail.getEndZYX(2));
		Fixture.lay(cv, 0, 900, 1000, 1100, 1400);
		Assert.Equal(new[] { 0, 1100, 1400 }, Rail.getEndZYX(3));
		Assert.Equal(-1, Bunki.search(0, 1000, 1200));
	}
}
