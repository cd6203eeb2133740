/*
 * Bundles the serialized body, full URL and header map built by GetRequestData; the fields are
 * readonly, but the array and dictionary contents can still change.
 */
using System.Collections.Generic;

namespace Sellerix.Protocol.Http.Operations
{
	public class RequestData
	{
		public readonly byte[] DataBytes;
		public readonly string Url;
		public readonly Dictionary<string, string> Headers;

		public RequestData(byte[] dataBytes, string url, Dictionary<string, string> headers)
		{
			DataBytes = dataBytes;
			Url = url;
			Headers = headers;
		}
	}
}
