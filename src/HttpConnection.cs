using System;

public class HttpConnection
{
	public HttpConnection(string url)
	{
		throw new NotImplementedException();
	}
	
	public HttpConnection(J_String url)
	{
		throw new NotImplementedException();
	}
	
	public void setRequestMethod(string m)
	{
		throw new NotImplementedException();
	}
	
	public void setRequestProperty(string k, string v)
	{
		throw new NotImplementedException();
	}
	
	public DataOutputStream openDataOutputStream()
	{
		throw new NotImplementedException();
	}
	
	public void connect()
	{
		throw new NotImplementedException();
	}
	
	public InputStream openInputStream()
	{
		throw new NotImplementedException();
	}
	
	public int getResponseCode()
	{
		throw new NotImplementedException();
	}
	
	public void close()
	{
		throw new NotImplementedException();
	}
}
