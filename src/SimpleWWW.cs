using System.Collections;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Runs one WWW request (file:// or http://) with a timeout and a number of retries, and reports
	/// once through notifyComplete: the finished WWW on success, null when every try failed. A try
	/// fails on an error, on a timeout, or on an empty body unless allowEmpty is set. Each request
	/// lives on its own hidden object, which goes away after the report or on Release.
	/// </summary>
	public class SimpleWWW : MonoBehaviour
	{
		public delegate void handleComplete(WWW www);

		public event handleComplete notifyComplete;

		/// <summary>
		/// Seconds one try may take, counted in real time.
		/// </summary>
		public float timeout = 30.0f;

		/// <summary>
		/// Tries after the first one; 0 makes a single try.
		/// </summary>
		public int retryCount = 0;

		public bool allowEmpty = false;

		protected string m_Url;
		protected WWW m_WWW;
		protected bool m_IsRunning = false;
		protected bool m_IsReleased = false;

		public static SimpleWWW Create(string url)
		{
			GameObject go = new GameObject("SimpleWWW");
			DontDestroyOnLoad(go);

			SimpleWWW simpleWWW = go.AddComponent<SimpleWWW>();
			simpleWWW.m_Url = url;

			return simpleWWW;
		}

		public void Go()
		{
			if (m_IsRunning || m_IsReleased) {
				return;
			}

			m_IsRunning = true;
			StartCoroutine(Request());
		}

		/// <summary>
		/// Stops a request still under way without reporting it, and drops the listeners.
		/// </summary>
		public void Release()
		{
			if (m_IsReleased) {
				return;
			}

			m_IsReleased = true;
			m_IsRunning = false;
			notifyComplete = null;
			m_WWW = null;

			StopAllCoroutines();
			Destroy(gameObject);
		}

		protected IEnumerator Request()
		{
			WWW result = null;

			for (int tryIndex = 0; tryIndex <= retryCount && result == null; ++tryIndex) {
				m_WWW = new WWW(m_Url);

				float startTime = Time.realtimeSinceStartup;
				bool isTimeout = false;

				// Like Unity, the answer is looked at from the next frame on, never within Go.
				do {
					yield return null;

					if (m_WWW == null) {
						yield break;
					}

					if (!m_WWW.isDone && Time.realtimeSinceStartup - startTime >= timeout) {
						isTimeout = true;
					}
				} while (!m_WWW.isDone && !isTimeout);

				if (isTimeout) {
					Debug.LogWarning(string.Format("SimpleWWW timeout : {0}", m_Url));
				}
				else if (!string.IsNullOrEmpty(m_WWW.error)) {
					Debug.LogWarning(string.Format("SimpleWWW error : {0} : {1}", m_Url, m_WWW.error));
				}
				else if (!allowEmpty && (m_WWW.bytes == null || m_WWW.bytes.Length == 0)) {
					Debug.LogWarning(string.Format("SimpleWWW empty : {0}", m_Url));
				}
				else {
					result = m_WWW;
				}
			}

			m_IsRunning = false;

			handleComplete handler = notifyComplete;
			notifyComplete = null;

			if (handler != null) {
				handler(result);
			}

			if (!m_IsReleased) {
				m_IsReleased = true;
				Destroy(gameObject);
			}
		}
	}
}
