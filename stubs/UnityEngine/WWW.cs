// Engine stand-in for Unity's WWW: a real HTTP GET on a worker thread for http:// URLs, a local read for
// "file:///" + absolute path; no cache. A coroutine that yields it waits until isDone.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// One download. isDone turns true when it has ended; error is then set if it failed (an HTTP status
	/// that is not a success, e.g. "404 Not Found", a missing file, a refused connection).
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private const string FILE_SCHEME = "file://";

		private readonly string m_Url;
		private volatile bool m_IsDone;
		private volatile string m_Error;
		private volatile float m_Progress;
		private byte[] m_Bytes;
		private AssetBundle m_AssetBundle;
		private volatile WebRequest m_Request;
		private volatile bool m_Disposed;

		/// <summary>
		/// Starts the download of aUrl; a file:/// URL is read at once.
		/// </summary>
		public WWW(string aUrl)
		{
			m_Url = aUrl;
			if (aUrl.StartsWith(FILE_SCHEME, StringComparison.OrdinalIgnoreCase))
			{
				ReadFile(LocalPath(aUrl));
			}
			else
			{
				ThreadPool.QueueUserWorkItem(aState => Download());
			}
		}

		/// <summary>
		/// The stand-in keeps no cache: the same as new WWW(aUrl), whatever the version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string aUrl, int aVersion)
		{
			return new WWW(aUrl);
		}

		/// <summary>
		/// A coroutine that yields this download waits until it is done.
		/// </summary>
		public override bool keepWaiting
		{
			get { return !m_IsDone; }
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		/// <summary>
		/// Null while running and after a success.
		/// </summary>
		public string error
		{
			get { return m_Error; }
		}

		/// <summary>
		/// Share of the bytes received, [0, 1] (0 until the size is known).
		/// </summary>
		public float progress
		{
			get { return m_Progress; }
		}

		/// <summary>
		/// The downloaded bytes once done without error, otherwise null.
		/// </summary>
		public byte[] bytes
		{
			get { return m_IsDone ? m_Bytes : null; }
		}

		/// <summary>
		/// The bundle read from the downloaded bytes (the same one on each call); null until done or
		/// after an error; throws InvalidDataException when the bytes are not a bundle.
		/// </summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && bytes != null)
				{
					m_AssetBundle = AssetBundle.FromBytes(m_Bytes, m_Url);
				}
				return m_AssetBundle;
			}
		}

		/// <summary>
		/// Aborts a download still running.
		/// </summary>
		public void Dispose()
		{
			m_Disposed = true;
			WebRequest lRequest = m_Request;
			if (lRequest != null && !m_IsDone)
			{
				lRequest.Abort();
			}
		}

		/// <summary>
		/// "file:///" + "/abs/path" gives "file:////abs/path": one leading slash is kept ("file:///C:/x"
		/// gives "C:/x").
		/// </summary>
		private static string LocalPath(string aUrl)
		{
			string lPath = aUrl.Substring(FILE_SCHEME.Length);
			while (lPath.StartsWith("//"))
			{
				lPath = lPath.Substring(1);
			}
			if (lPath.Length > 2 && lPath[0] == '/' && lPath[2] == ':')
			{
				lPath = lPath.Substring(1);
			}
			return lPath;
		}

		private void ReadFile(string aPath)
		{
			try
			{
				m_Bytes = System.IO.File.ReadAllBytes(aPath);
				m_Progress = 1f;
			}
			catch (Exception lException)
			{
				m_Error = lException.Message;
			}
			m_IsDone = true;
		}

		private void Download()
		{
			try
			{
				m_Request = WebRequest.Create(m_Url);
				if (m_Disposed)
				{
					throw new WebException("Aborted", WebExceptionStatus.RequestCanceled);
				}
				using (WebResponse lResponse = m_Request.GetResponse())
				using (Stream lStream = lResponse.GetResponseStream())
				{
					long lLength = lResponse.ContentLength;
					MemoryStream lData = new MemoryStream();
					byte[] lBuffer = new byte[16384];
					int lRead;
					while ((lRead = lStream.Read(lBuffer, 0, lBuffer.Length)) > 0)
					{
						lData.Write(lBuffer, 0, lRead);
						if (lLength > 0)
						{
							m_Progress = (float)lData.Length / lLength;
						}
					}
					m_Bytes = lData.ToArray();
					m_Progress = 1f;
				}
			}
			catch (WebException lException)
			{
				HttpWebResponse lResponse = lException.Response as HttpWebResponse;
				m_Error = lResponse != null ? (int)lResponse.StatusCode + " " + lResponse.StatusDescription : lException.Message;
				if (lResponse != null)
				{
					lResponse.Close();
				}
			}
			catch (Exception lException)
			{
				m_Error = lException.Message;
			}
			m_IsDone = true;
		}
	}
}
