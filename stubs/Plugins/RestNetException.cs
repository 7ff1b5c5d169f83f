// Stand-in for the RestNet plugin: the error RestClient throws when a request fails.
using System;

namespace RestNet
{
	public class RestException : Exception
	{
		/// <summary>The HTTP status, or 0 when no answer came.</summary>
		public int StatusCode { get; private set; }

		/// <summary>The body of the answer, empty when none came.</summary>
		public string Body { get; private set; }

		public RestException(string message, int statusCode, string body, Exception inner) : base(message, inner)
		{
			StatusCode = statusCode;
			Body = body ?? string.Empty;
		}
	}
}
