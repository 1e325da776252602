// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (not the real engine): a real HTTP request through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		#region Nested types

		public enum Result
		{
			InProgress = 0,
			Success = 1,
			ConnectionError = 2,
			ProtocolError = 3,
			DataProcessingError = 4
		}

		#endregion

		#region Constants

		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";

		#endregion

		#region Private fields

		private static readonly HttpClient _client = new HttpClient();

		private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
		private readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly object _lock = new object();
		private UnityWebRequestAsyncOperation _operation;
		private volatile bool _isDone;

		#endregion

		#region Constructors

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public UnityWebRequest(string url) : this(url, kHttpVerbGET)
		{
		}

		#endregion

		#region Public properties

		public string url { get; set; }

		public string method { get; set; }

		public int timeout { get; set; }

		public DownloadHandler downloadHandler { get; set; }

		public bool isDone => _isDone;

		public Result result { get; private set; } = Result.InProgress;

		public string error { get; private set; }

		public long responseCode { get; private set; }

		public bool isNetworkError => result == Result.ConnectionError;

		public bool isHttpError => result == Result.ProtocolError;

		/// <summary>
		/// Jumps from 0 straight to 1, whereas Unity reports partial progress while downloading.
		/// </summary>
		public float downloadProgress => _isDone ? 1f : _operation == null ? -1f : 0f;

		#endregion

		#region Public methods

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
		}

		public void SetRequestHeader(string name, string value)
		{
			_requestHeaders[name] = value;
		}

		public string GetResponseHeader(string name)
		{
			lock (_lock)
				return _responseHeaders.TryGetValue(name, out var value) ? value : null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (_operation != null)
				throw new InvalidOperationException("UnityWebRequest has already been sent.");

			_operation = new UnityWebRequestAsyncOperation(this);
			Task.Run(Send);
			return _operation;
		}

		public void Abort()
		{
			// The running HTTP call is not cancelled here, and Finish's done check just drops its
			// later result, whereas Unity stops the transfer.
			Finish(Result.ConnectionError, "Request aborted", 0, null);
		}

		public void Dispose()
		{
			// Only drops the handler reference, whereas Unity also disposes the handlers it owns.
			downloadHandler = null;
		}

		#endregion

		#region Private methods

		private async Task Send()
		{
			try
			{
				using var request = new HttpRequestMessage(new HttpMethod(method), url);
				foreach (var header in _requestHeaders)
					request.Headers.TryAddWithoutValidation(header.Key, header.Value);

				using var cancel = timeout > 0 ? new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new System.Threading.CancellationTokenSource();
				using var response = await _client.SendAsync(request, cancel.Token).ConfigureAwait(false);
				byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);

				lock (_lock)
				{
					foreach (var header in response.Headers)
						_responseHeaders[header.Key] = string.Join(", ", header.Value);
					foreach (var header in response.Content.Headers)
						_responseHeaders[header.Key] = string.Join(", ", header.Value);
				}

				int code = (int)response.StatusCode;
				bool success = code < 400;
				Finish(success ? Result.Success : Result.ProtocolError, success ? null : $"HTTP/1.1 {code} {response.ReasonPhrase}", code, body);
			}
			catch (Exception exception) when (exception is HttpRequestException || exception is TaskCanceledException || exception is InvalidOperationException || exception is UriFormatException)
			{
				Finish(Result.ConnectionError, exception is TaskCanceledException ? "Request timeout" : exception.Message, 0, null);
			}
		}

		private void Finish(Result outcome, string message, long code, byte[] body)
		{
			lock (_lock)
			{
				if (_isDone)
					return;

				result = outcome;
				error = message;
				responseCode = code;
				if (body != null)
					downloadHandler?.Receive(body);
				_isDone = true;
			}
		}

		#endregion
	}
}
