using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Test helper: an HTTP server on 127.0.0.1 and a free port that serves the files put in it by
/// path (404 for any other path) and counts the requests; Dispose stops it.
/// </summary>
public sealed class BundleServer : IDisposable
{
	private readonly HttpListener m_Listener = new HttpListener();
	private readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();
	private readonly Dictionary<string, int> m_Requests = new Dictionary<string, int>();

	/// <summary>"http://127.0.0.1:port/"</summary>
	public string Root { get; private set; }

	public BundleServer()
	{
		TcpListener lProbe = new TcpListener(IPAddress.Loopback, 0);
		lProbe.Start();
		int lPort = ((IPEndPoint)lProbe.LocalEndpoint).Port;
		lProbe.Stop();
		Root = "http://127.0.0.1:" + lPort + "/";
		m_Listener.Prefixes.Add(Root);
		m_Listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>Serves aData at aPath ("/a/b"); null removes it.</summary>
	public void Put(string aPath, byte[] aData)
	{
		lock (m_Files)
		{
			m_Files[aPath] = aData;
		}
	}

	/// <summary>How many requests reached aPath.</summary>
	public int Requests(string aPath)
	{
		lock (m_Files)
		{
			int lCount;
			m_Requests.TryGetValue(aPath, out lCount);
			return lCount;
		}
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext lContext;
			try
			{
				lContext = m_Listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string lPath = lContext.Request.Url.AbsolutePath;
			byte[] lData;
			lock (m_Files)
			{
				int lCount;
				m_Requests.TryGetValue(lPath, out lCount);
				m_Requests[lPath] = lCount + 1;
				m_Files.TryGetValue(lPath, out lData);
			}
			try
			{
				lContext.Response.StatusCode = lData == null ? 404 : 200;
				if (lData != null)
				{
					lContext.Response.ContentLength64 = lData.Length;
					lContext.Response.OutputStream.Write(lData, 0, lData.Length);
				}
				lContext.Response.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	public void Dispose()
	{
		m_Listener.Stop();
		m_Listener.Close();
	}
}
