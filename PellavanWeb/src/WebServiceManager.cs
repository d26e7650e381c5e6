/*
 * Runs web requests one at a time. PushRequest starts a request at once when none is active, and
 * otherwise queues it. Starting a request arms the shared timer with the request's Timeout and
 * begins an async GET or POST. The request ends when its completion arrives or the timer ticks;
 * either way CleanUp stops the timer, calls the request's callback, disposes the request and
 * starts the next queued one. The Synchronized handlers serialize access to the queue,
 * activeRequest and activeClient.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
namespace Pellavan.Web
{
	public class WebServiceManager
	{
		#region Singleton
		/// <summary>
		/// The constructor is private, so Shared is the one instance, and every request goes
		/// through its single queue and timer.
		/// </summary>
		public static WebServiceManager Shared = new WebServiceManager();
		Queue<WebServiceRequest> requestsQueue;
		WebServiceRequest activeRequest;
		WebClient activeClient;
		System.Timers.Timer timer;
		private WebServiceManager()
		{
			requestsQueue = new Queue<WebServiceRequest>();
			timer = new System.Timers.Timer();
			timer.Elapsed += RequestTimedout;
		}
		#endregion

		// Pushes, completions and the timer's ticks come from different threads: they take turns.
		[MethodImpl(MethodImplOptions.Synchronized)]
		public int PushRequest(WebServiceRequest request)
		{
			// While a request is in flight, new ones wait in first-in, first-out order. The Id is
			// returned in both cases so the caller can match it to the callback's first argument.
			if (activeRequest != null)
			{
				requestsQueue.Enqueue(request);
				return request.Id;
			}
			activeRequest = request;
			InitializeRequest();
			return request.Id;
		}

		void InitializeRequest()
		{
			// Interval is in milliseconds, so the default Timeout of 10000 allows 10 seconds.
			timer.Interval = activeRequest.Timeout;
			timer.Start();
			using (var client = new WebClient())
			{
				// activeClient marks the current client so that the completion handlers can tell
				// its events from those of a client whose request already timed out.
				activeClient = client;
				if (activeRequest.IsPost)
					PostActiveRequest(client, activeRequest);
				else
					GetActiveRequest(client, activeRequest);
			}
		}
		void GetActiveRequest(System.Net.WebClient client, WebServiceRequest request)
		{
			if (request.Variables != null)
				client.QueryString.Add(WebServiceRequest.DictToNameValueCollection(request.Variables));
			if (request.Headers != null)
				client.Headers.Add(WebServiceRequest.DictToNameValueCollection(request.Headers));
			client.DownloadStringCompleted += DownloadStringCompleted;
			client.DownloadStringAsync(new Uri(request.Url));
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		void DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
		{
			(sender as WebClient).DownloadStringCompleted -= DownloadStringCompleted;
			// A request that timed out has been reported already.
			if (sender != activeClient)
				return;
			// The result starts as Error with an empty string and switches to Success with the
			// body only when e.Error is null.
			WebServiceRequest.ResultType resultType = WebServiceRequest.ResultType.Error;
			string responseString = "";
			if (e.Error == null)
			{
				resultType = WebServiceRequest.ResultType.Success;
				responseString = e.Result;
			}
			CleanUp(activeRequest.Id, resultType, responseString);
		}

		void PostActiveRequest(WebClient client, WebServiceRequest request)
		{
			if (request.Headers != null)
				client.Headers.Add(WebServiceRequest.DictToNameValueCollection(request.Headers));
			System.Collections.Specialized.NameValueCollection postVariables = null;
			if (request.Variables != null)
			{
				postVariables = WebServiceRequest.DictToNameValueCollection(request.Variables);
				// With ShowPostParams set, the variables are also put in the URL's query string as
				// well as in the form body.
				if (request.ShowPostParams)
					client.QueryString.Add(postVariables);
			}
			client.UploadValuesCompleted += UploadValuesCompleted;
			client.UploadValuesAsync(new Uri(request.Url), "POST", postVariables);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		void UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
		{
			if (sender != activeClient)
				return;
			WebServiceRequest.ResultType resultType = WebServiceRequest.ResultType.Error;
			Console.WriteLine(e.Error);
			string responseString = "";
			if (e.Error == null)
			{
				resultType = WebServiceRequest.ResultType.Success;
				// The response bytes are decoded as text with Encoding.Default.
				responseString = System.Text.Encoding.Default.GetString(e.Result);
			}
			CleanUp(activeRequest.Id, resultType, responseString);
		}

		void CleanUp(int requestID, WebServiceRequest.ResultType type, string response)
		{
			timer.Stop();
			activeRequest.Callback(requestID, type, response);
			CheckQueue();
		}
		void CheckQueue()
		{
			if (activeRequest != null)
			{
				activeRequest.Dispose();
				activeRequest = null;
			}
			// activeRequest is null at this point, so PushRequest starts the dequeued request at
			// once rather than queuing it again.
			if (requestsQueue.Count > 0)
				PushRequest(requestsQueue.Dequeue());
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		void RequestTimedout(object source, EventArgs e)
		{
			// A tick that waited for a completion finds the timer stopped.
			if (!timer.Enabled)
				return;
			// A timeout reports with a null response and then moves on to the next queued request;
			// the timed-out client's late completion is ignored.
			activeClient = null;
			CleanUp(activeRequest.Id, WebServiceRequest.ResultType.Timeout, null);
		}
	}
}
