// Stand-in for the RestNet plugin: a small synchronous REST client (what Account calls to reach the
// game's account server). GET and POST return the response body as a string; a failure (no
// connection, a timeout, a status other than 2xx) throws RestException.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace RestNet
{
	public static class RestClient
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>GET url; the response body.</summary>
		public static string Get(string url)
		{
			return Send(new HttpRequestMessage(HttpMethod.Get, url));
		}

		/// <summary>POST body (JSON) to url; the response body.</summary>
		public static string Post(string url, string body)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new StringContent(body ?? string.Empty, Encoding.UTF8, "application/json");
			return Send(request);
		}

		static string Send(HttpRequestMessage request)
		{
			string url = request.RequestUri == null ? string.Empty : request.RequestUri.ToString();
			HttpResponseMessage response;
			try
			{
				response = client.Send(request);
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				throw new RestException(request.Method + " " + url + " failed: " + e.Message, e);
			}
			using (response)
			{
				string text;
				using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
				{
					text = reader.ReadToEnd();
				}
				int status = (int)response.StatusCode;
				if (status < 200 || status > 299)
				{
					throw new RestException(request.Method + " " + url + " answered " + status + ": " + text, null);
				}
				return text;
			}
		}
	}
}
