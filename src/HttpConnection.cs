/*
 * Wraps HttpWebRequest for one exchange: set the method, write the body through
 * openDataOutputStream, then call connect, after which getResponseCode and openInputStream give
 * the status and the answer read fully into memory.
 */
using System;
using System.IO;
using System.Net;

// A post to the game server (loopback): the body is buffered and sent by connect, which reads the whole answer.
public class HttpConnection
{
	private HttpWebRequest m_req;
	private MemoryStream m_msBody;
	private InputStream m_isAns;
	private int m_iCode;
	
	public HttpConnection(string url)
	{
		this.m_req = (HttpWebRequest)WebRequest.Create(url);
		// No proxy, and no wait for a 100-continue reply before the body goes out.
		this.m_req.Proxy = null;
		this.m_req.ServicePoint.Expect100Continue = false;
	}
	
	public void setRequestMethod(string m)
	{
		this.m_req.Method = m;
	}
	
	public DataOutputStream openDataOutputStream()
	{
		this.m_msBody = new MemoryStream();
		return new DataOutputStream(this.m_msBody);
	}
	
	public void connect()
	{
		// Without openDataOutputStream no body is written.
		if (this.m_msBody != null)
		{
			byte[] b = this.m_msBody.ToArray();
			using (Stream s = this.m_req.GetRequestStream())
			{
				s.Write(b, 0, b.Length);
			}
		}
		HttpWebResponse res;
		try
		{
			res = (HttpWebResponse)this.m_req.GetResponse();
		}
		catch (WebException e) when (e.Response != null)
		{
			// An error status such as 404 arrives as a WebException that carries a response; it is
			// used like a normal answer so its code is reported, while failures without a response
			// propagate.
			res = (HttpWebResponse)e.Response;
		}
		MemoryStream ms = new MemoryStream();
		this.m_iCode = (int)res.StatusCode;
		using (res)
		{
			res.GetResponseStream().CopyTo(ms);
		}
		// Rewound so reads start at the first byte.
		ms.Position = 0;
		this.m_isAns = new InputStream(ms);
	}
	
	public InputStream openInputStream()
	{
		return this.m_isAns;
	}
	
	public int getResponseCode()
	{
		return this.m_iCode;
	}
	
	public void close()
	{
		// Only drops the body buffer; the answer stream stays readable.
		this.m_msBody = null;
	}
}
