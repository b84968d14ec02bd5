using System;

public static class TUFile
{
	public static string m_sDir;
	public static string m_sURL;
	public static void getPostHed(ref J_String a, J_String id, J_String pass, J_String apl, J_String cmd, J_String prm)
	{
		throw new NotImplementedException();
	}
	
	public static string getPath(string name)
	{
		throw new NotImplementedException();
	}
}
