/*
 * Holds one web request's settings (URL, GET or POST, variables, headers, timeout) and the
 * callback that receives its id, outcome and response.
 */
using System;
using System.Collections.Generic;
namespace Pellavan.Web
{
	public class WebServiceRequest : IDisposable
	{
		public enum ResultType
		{
			Success,
			Error,
			Timeout
		}
		public string Url { get; set; }
		public Action<int, ResultType, string> Callback { get; set; }
		public Dictionary<string, string> Variables { get; set; }
		public Dictionary<string, string> Headers { get; set; }
		public int Timeout { get; set; }
		static int idsCounter;
		public int Id { get; }
		public bool IsPost { get; set; }
		public bool ShowPostParams { get; set; }
		public WebServiceRequest()
		{
			// Ids come from a static counter: the first request gets 1, the next gets 2, and so
			// on.
			Id = ++idsCounter;
			Timeout = 10000;
		}

		public void Dispose()
		{
			// The manager calls this after the callback has run, which drops the callback and the
			// variables.
			Callback = null;
			Variables = null;
		}

		public static System.Collections.Specialized.NameValueCollection DictToNameValueCollection(Dictionary<string, string> dict)
		{
			var nameValueCollection = new System.Collections.Specialized.NameValueCollection();
			// Each entry becomes one name/value pair, so an empty dictionary gives an empty
			// collection.
			foreach (var item in dict)
			{
				nameValueCollection.Add(item.Key, item.Value);
			}
			return nameValueCollection;
		}
	}
}
