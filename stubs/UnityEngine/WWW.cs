// Stands in for UnityEngine.WWW: a real HTTP POST (x-www-form-urlencoded) of a WWWForm, run in the background.
// It goes through the standard http_proxy setting, which is how the game's fixed host names reach the
// local web server stand-in. Coroutines that yield it wait until isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true }) { Timeout = TimeSpan.FromSeconds(5) };

		volatile bool done;
		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public string text { get; private set; }

		public WWW (string url, WWWForm form) {
			Task.Run(() => post(url, form));
		}

		async Task post (string url, WWWForm form) {
			try {
				using (HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields))) {
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}

		public static string UnEscapeURL (string s) {
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
