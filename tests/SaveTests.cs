/*
 * Tests saving, loading and the HTTP login and upload through TUFile. game() points m_sDir at a
 * new temp folder for each game, then sets a few meshes, the clock in m_la[0] and one rail. A load
 * can then be seen to restore these values after the test changes them. The login test runs a
 * local HttpListener that records each request body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class SaveTests
{
	// A small game (no createMap) saving into a fresh folder.
	static MainCanvas game()
	{
		TUFile.m_sDir = Path.Combine(Path.GetTempPath(), "savetests", Guid.NewGuid().ToString("N"));
		MainCanvas cv = Fixture.map(123456);
		cv.setMapTyp(3, 4, 3);
		cv.setMapTyp(10, 20, 4, 5);
		cv.m_la[0] = 7776000000L;
		Rail.resize(1);
		Rail.m_iFY[0] = 300;
		Rail.m_iFX[0] = 400;
		Rail.m_iTY[0] = 300;
		Rail.m_iTX[0] = 900;
		return cv;
	}
	
	[Fact]
	public void AutosaveThenLoadGivesTheSameGame()
	{
		MainCanvas cv = game();
		cv.m_sba[6] = 1;
		// saveAuto returns 1 for the first write and 0 for a second call right after it. The
		// autosave is then read back as slot 2.
		Assert.Equal(1, cv.saveAuto());
		Assert.Equal(0, cv.saveAuto());
		sbyte[] map = (sbyte[])cv.m_sbaMapTyp.Clone();
		cv.m_la[1] = 0;
		cv.setMapTyp(3, 4, 2);
		Rail.resize(0);
		Assert.Equal(1, cv.loadGame(2));
		Assert.Equal(123456, cv.m_la[1]);
		Assert.Equal(128, cv.m_swa[1]);
		Assert.Equal(map, cv.m_sbaMapTyp);
		// The index passed to setMapTyp for mesh (10,20) is not restored and reads -1 after the
		// load.
		Assert.Equal(-1, cv.m_sdwaMapIdx[10 * 128 + 20]);
		Assert.Equal(new[] { 300 }, Rail.m_iFY);
		Assert.Equal(new[] { 900 }, Rail.m_iTX);
	}
	
	[Fact]
	public void DamagedOrMissingSaveLeavesTheGame()
	{
		MainCanvas cv = game();
		Assert.Equal(1, cv.saveGame(0, 0));
		string p = TUFile.getPath("save0.dat");
		byte[] b = File.ReadAllBytes(p);
		cv.m_la[1] = 7;
		cv.setMapTyp(3, 4, 2);
		sbyte[] map = cv.m_sbaMapTyp;
		// Files cut to 40 bytes or to 5 bytes short of the end make loadGame return 0, and so does
		// slot 1, which was never saved. The map array stays the same object and keeps the changes
		// made after saving.
		foreach (int n in new[] { 40, b.Length - 5 })
		{
			File.WriteAllBytes(p, b.Take(n).ToArray());
			Assert.Equal(0, cv.loadGame(0));
		}
		Assert.Equal(0, cv.loadGame(1));
		Assert.Equal(7, cv.m_la[1]);
		Assert.Same(map, cv.m_sbaMapTyp);
		Assert.Equal(2, map[3 * 128 + 4]);
		Assert.Equal(new[] { 300 }, Rail.m_iFY);
	}
	
	[Fact]
	public void LoginAndUploadPostIdPasswordAndSave()
	{
		// Binding port 0 lets the system pick a free port. The TcpListener is stopped so that
		// HttpListener can take that port for TUFile.m_sURL.
		TcpListener t = new TcpListener(IPAddress.Loopback, 0);
		t.Start();
		TUFile.m_sURL = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port + "/";
		t.Stop();
		HttpListener l = new HttpListener();
		l.Prefixes.Add(TUFile.m_sURL);
		l.Start();
		List<byte[]> got = new List<byte[]>();
		// The server stores each body and answers 403 when the password field is empty, and 200
		// otherwise.
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext c = l.GetContext();
				MemoryStream m = new MemoryStream();
				c.Request.InputStream.CopyTo(m);
				got.Add(m.ToArray());
				c.Response.StatusCode = Encoding.ASCII.GetString(m.ToArray()).Contains("pass=&") ? 403 : 200;
				c.Response.Close();
			}
		});
		try
		{
			MainCanvas cv = game();
			cv.setSByteA(cv.LoginID, new J_String("ab"));
			cv.setSByteA(cv.LoginPass, new J_String("c d"));
			Assert.Equal(1, cv.login());
			// Each body is form fields with a percent-encoded password, ended by a NUL byte. A
			// save request carries the save file's bytes after that NUL.
			Assert.Equal("id=ab&pass=c%20d&apl=rail&cmd=login&prm=\0", Encoding.ASCII.GetString(got[0]));
			Assert.Equal(1, cv.saveGame(0, 1));
			string s = Encoding.ASCII.GetString(got[1]);
			Assert.StartsWith("id=ab&pass=c%20d&apl=rail&cmd=save&prm=0\0", s);
			Assert.Equal(File.ReadAllBytes(TUFile.getPath("save0.dat")), got[1].Skip(s.IndexOf('\0') + 1).ToArray());
			cv.setSByteA(cv.LoginPass, new J_String(""));
			Assert.Equal(0, cv.login());
		}
		finally
		{
			l.Stop();
		}
	}
}
