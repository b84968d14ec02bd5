/*
 * Tests the view modes and the 3D map. map() gives a game with funds of 0, a drawing surface and
 * the cursor at mesh 60,60. change3D steps m_sba[5] through 1, 2, 3 and back to 0. putMap in 3D
 * fills Renderer.m_models and Renderer.m_carClr from what lies near the camera.
 */
using System;
using System.Drawing;
using Xunit;

public class ViewTests
{
	// a new game (the canvas constructor empties the tables), cursor at mesh 60,60
	static MainCanvas map()
	{
		MainCanvas cv = Fixture.map(0);
		Fixture.surface(cv);
		cv.m_swa[4] = cv.m_swa[5] = 60;
		return cv;
	}

	[Fact]
	public void Change3DCyclesTheViews()
	{
		MainCanvas cv = map();
		cv.m_swa[5] = 40;
		foreach (int v in new int[] { 1, 2, 3, 0 })
		{
			cv.change3D();
			Assert.Equal(v, cv.m_sba[5]);
			if (v == 2)
			{
				// With the cursor at column 40 of row 60, view 2 sets m_la[11] to 6000000 and
				// m_la[12] to 4000000. After the full cycle m_sdwa[16] is 4000.
				Assert.Equal(6000000L, cv.m_la[11]);
				Assert.Equal(4000000L, cv.m_la[12]);
			}
		}
		Assert.Equal(4000, cv.m_sdwa[16]);
	}

	[Fact]
	public void Map3DHandsBuildingsAroundTheCameraAndCars()
	{
		MainCanvas cv = map();
		cv.constructBuilding(60, 60, 11);
		cv.constructBuilding(64, 50, 25);
		cv.constructBuilding(70, 72, 9);
		cv.constructBuilding(100, 100, 12);
		cv.change3D();
		cv.change3D();
		cv.putMap(cv.m_g);
		// Only three of the four buildings reach the renderer, and the one at (100,100) is left
		// out. m_modelBuilding is indexed by type minus 9.
		Assert.Equal(3, Renderer.m_models.Count);
		Assert.Contains(cv.m_modelBuilding[11 - 9], Renderer.m_models);
		Assert.Equal(5, cv.m_modelBuilding[25 - 9].m_prQP.size());
		Assert.Null(cv.m_modelBuilding[25 - 9].m_prQN);
		cv.constructBuilding(61, 59, 20);
		cv.putMap(cv.m_g);
		Assert.Equal(4, Renderer.m_models.Count);
		cv.change3D();
		cv.m_la[11] = cv.m_la[12] = 10000000L;
		// In view 3, with the camera values moved to 10000000, only the building of type 12 is
		// handed over.
		cv.putMap(cv.m_g);
		Assert.Equal(new[] { cv.m_modelBuilding[12 - 9] }, Renderer.m_models);

		cv.constructRail(0, 6000, 5000, 0, 6000, 7000);
		Train.add(0, 0, 0xFF0000, 2, 0);
		Train.add(1, 0, 0x00FF00, 1, 0);
		Train.add(2, 0, 0x0000FF, 1, 0);
		Assert.Equal(1, Train.arrange(0, 0, 6000, 5200, 0, 1));
		Assert.Equal(1, Train.arrange(1, 0, 6000, 6500, 0, 1));
		cv.putMap(cv.m_g);
		// Train 0 has two cars and train 1 has one, so the car colours come out red, red, green.
		// Train 2 is never arranged and adds none.
		Assert.Equal(new[] { 0xFF0000, 0xFF0000, 0x00FF00 }, Renderer.m_carClr);
	}
}
