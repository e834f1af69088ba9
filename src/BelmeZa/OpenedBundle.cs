/*
 * Holds a WWW bundle download and a request count starting at 1; CloseBundle unloads the bundle,
 * keeping loaded assets, and disposes the download.
 */
using UnityEngine;

namespace BelmeZa
{
	class OpenedBundle
	{
		public OpenedBundle(WWW aBundle)
		{
			m_Bundle = aBundle;
			m_Request = 1;
		}


		public void CloseBundle()
		{
			if (m_Bundle != null)
			{
				if (m_Bundle.isDone && string.IsNullOrEmpty(m_Bundle.error) && m_Bundle.assetBundle != null)
				{
					m_Bundle.assetBundle.Unload(false);
				}
				m_Bundle.Dispose();
			}
		}


		public WWW	m_Bundle;
		public int	m_Request;
	}
}
