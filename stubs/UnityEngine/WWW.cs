// Stand-in for UnityEngine (Unity is not here): WWW and WWWForm, a real HTTP GET/POST run in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>
	/// Unlike Unity's WWW, which also implements IDisposable, this stub has no Dispose method.
	/// </summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] result = new byte[0];
		string err;

		public WWW(string url) : this(url, (WWWForm)null) { }
		// no form: GET; a form: POST as application/x-www-form-urlencoded
		public WWW(string url, WWWForm form) { task = Run(url, form); }

		async Task Run(string url, WWWForm form)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				using (HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					result = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? result : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(result) : ""; } }
	}
}
