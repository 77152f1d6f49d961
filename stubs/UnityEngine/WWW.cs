// Stand-in for the engine's web request (UnityEngine.WWW), doing real HTTP through HttpClient, and for
// the Android bridge (AndroidJavaClass/AndroidJavaObject), a plain device stand-in whose calls return
// default values.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A GET, or a POST with a body and headers. A coroutine that yields it resumes when it is done.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<HttpResponseMessage> m_Task;
		byte[] m_Bytes;
		string m_Error;
		bool m_Done;

		public string url { get; private set; }
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) { request.Content = new ByteArrayContent(postData); }
			if (headers != null) {
				foreach (DictionaryEntry h in headers) {
					string name = (string)h.Key, value = Convert.ToString(h.Value);
					if (name == "Content-Length") { continue; }
					if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null) {
						request.Content.Headers.Remove(name);
						request.Content.Headers.TryAddWithoutValidation(name, value);
					}
				}
			}
			try {
				m_Task = s_Client.SendAsync(request);
			} catch (Exception e) {
				m_Error = e.Message;
				m_Done = true;
			}
		}

		/// <summary>Waits for the answer; the engine's frames don't run meanwhile.</summary>
		internal void Wait()
		{
			if (m_Done) { return; }
			m_Done = true;
			try {
				HttpResponseMessage response = m_Task.GetAwaiter().GetResult();
				m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) { m_Error = (int)response.StatusCode + " " + response.ReasonPhrase; }
			} catch (Exception e) {
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
				m_Bytes = new byte[0];
			}
		}

		public bool isDone { get { Wait(); return true; } }
		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_Bytes); } }
		/// <summary>A blank texture the size of the image received.</summary>
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				int w = 8, h = 8;
				if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P') {
					w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
					h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				} else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8) {
					for (int i = 2; i + 8 < b.Length; i += 2 + (b[i + 2] << 8 | b[i + 3])) {
						if (b[i] == 0xFF && b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) {
							h = b[i + 5] << 8 | b[i + 6];
							w = b[i + 7] << 8 | b[i + 8];
							break;
						}
					}
				}
				return new Texture2D(w, h) { name = url };
			}
		}
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
