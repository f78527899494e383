// Stand-in for the uniSWF runtime (pumpkin.net): the description of a URL request.
using System;
using System.Collections;

namespace pumpkin.net
{
	public static class URLRequestMethod
	{
		public const string GET = "GET";
		public const string POST = "POST";
	}

	public class URLRequest
	{
		public string url;
		public string method = URLRequestMethod.GET;
		public string contentType = "application/x-www-form-urlencoded";
		public object data;
		public ArrayList requestHeaders = new ArrayList();

		public URLRequest(string url = null)
		{
			this.url = url;
		}
	}
}
