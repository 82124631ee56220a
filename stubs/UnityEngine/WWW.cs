// Stand-in for Unity's WWW (UnityEngine): real requests over http and file URLs, through
// HttpClient; done when the answer is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		readonly int frame = Time.frameCount;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			task = Fetch(url, postData, headers ?? new Dictionary<string, string>());
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers) {
			try {
				var uri = new Uri(url);
				if (uri.IsFile) {
					data = await File.ReadAllBytesAsync(uri.LocalPath);
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				foreach (var header in headers)
					if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using (var response = await client.SendAsync(request)) {
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				failure = e.Message;
			}
		}

		// Not done in the frame that made it; from the next frame on it waits a moment for the answer,
		// so that a run takes the same frames whatever the machine.
		public bool isDone { get { return Time.frameCount > frame && task.Wait(TimeSpan.FromSeconds(10)); } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

		// A blank texture of the image's size.
		public Texture2D texture { get { return Texture2D.FromBytes(data); } }
	}
}
