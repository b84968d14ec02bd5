/*
 * Locates the local data folder and the server address, which comes from application settings with
 * a local default. It also builds the query-string body sent with server requests.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;

public static class TUFile
{
	public static string m_sDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RailwayBuilder");
	public static string m_sURL = ConfigurationManager.AppSettings["ServerURL"] ?? "http://127.0.0.1:18650/";
	
	// id=..&pass=..&apl=..&cmd=..&prm=.., each value %-encoded from its bytes
	public static void getPostHed(ref J_String a, J_String id, J_String pass, J_String apl, J_String cmd, J_String prm)
	{
		string[] k = { "id", "pass", "apl", "cmd", "prm" };
		J_String[] v = { id, pass, apl, cmd, prm };
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < k.Length; i++)
		{
			sb.Append(i == 0 ? "" : "&").Append(k[i]).Append('=');
			foreach (sbyte b in v[i] == null ? new sbyte[0] : v[i].getBytes())
			{
				char c = (char)(byte)b;
				// Only ASCII letters and digits pass through, and every other byte becomes %XX, so
				// "a b" becomes a%20b.
				sb.Append(c < 128 && char.IsLetterOrDigit(c) ? c.ToString() : "%" + ((byte)b).ToString("X2"));
			}
		}
		a = new J_String(sb.ToString());
	}
	
	public static string getPath(string name)
	{
		// The folder is created on every call if it is missing.
		Directory.CreateDirectory(TUFile.m_sDir);
		return Path.Combine(TUFile.m_sDir, name);
	}
}
