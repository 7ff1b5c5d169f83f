// Stand-in for the RestNet plugin: the error RestClient throws when a request fails.
using System;

namespace RestNet
{
	public class RestException : Exception
	{
		public RestException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
