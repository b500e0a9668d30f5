// Stand-in for the Kogarasi web view plug-in (a native browser view): IWebViewCallback and WebViewBehavior.
// LoadURL fetches the page over HTTP in the background; Update reports OnLoadStart, then OnLoadFinish or
// OnLoadFail, to the callback on the main thread in a later frame. Visibility and margins are kept.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Kogarasi.WebView
{
	public interface IWebViewCallback
	{
		void OnLoadStart(string url);
		void OnLoadFinish(string url);
		void OnLoadFail(string url);
	}

	public class WebViewBehavior : MonoBehaviour
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		IWebViewCallback m_callback;
		Task<string> m_load;
		CancellationTokenSource m_cancel;
		string m_loadingUrl;
		bool m_startPending;

		/// <summary>Whether the view is shown.</summary>
		public bool Visible { get; private set; }
		/// <summary>Margins around the view: left, top, right, bottom (pixels).</summary>
		public int[] Margins { get; } = new int[4];
		/// <summary>URL of the last page loaded successfully, and its content.</summary>
		public string LoadedUrl { get; private set; }
		public string PageContent { get; private set; }
		/// <summary>True while a page is being fetched.</summary>
		public bool IsLoading { get { return m_load != null; } }

		public void setCallback(IWebViewCallback callback) { m_callback = callback; }

		public void SetVisibility(bool state) { Visible = state; }

		public void SetMargins(int left, int top, int right, int bottom)
		{
			Margins[0] = left; Margins[1] = top; Margins[2] = right; Margins[3] = bottom;
		}

		/// <summary>Starts fetching the page (a load in progress is dropped).</summary>
		public void LoadURL(string url)
		{
			if (m_cancel != null) m_cancel.Cancel();
			m_cancel = new CancellationTokenSource();
			m_loadingUrl = url;
			m_startPending = true;
			m_load = Fetch(url, m_cancel.Token);
		}

		static async Task<string> Fetch(string url, CancellationToken token)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				throw new ArgumentException("not an http(s) URL: " + url);
			using (HttpResponseMessage resp = await s_http.GetAsync(uri, token).ConfigureAwait(false))
			{
				resp.EnsureSuccessStatusCode();
				return await resp.Content.ReadAsStringAsync(token).ConfigureAwait(false);
			}
		}

		protected virtual void Update()
		{
			if (m_load == null) return;
			string url = m_loadingUrl;
			if (m_startPending)
			{
				m_startPending = false;
				if (m_callback != null) m_callback.OnLoadStart(url);
				return;
			}
			if (!m_load.IsCompleted) return;
			Task<string> done = m_load;
			m_load = null;
			if (done.Status == TaskStatus.RanToCompletion)
			{
				LoadedUrl = url;
				PageContent = done.Result;
				if (m_callback != null) m_callback.OnLoadFinish(url);
			}
			else
			{
				if (done.Exception != null) Debug.LogWarning("WebView: " + url + ": " + done.Exception.GetBaseException().Message);
				if (m_callback != null) m_callback.OnLoadFail(url);
			}
		}

		protected virtual void OnDestroy()
		{
			if (m_cancel != null) m_cancel.Cancel();
			m_load = null;
		}
	}
}
