/*
 * Sends one HTTP request per call and delivers the response body asynchronously.
 * BeginCreateRequest writes any POST body and starts the response; ResponseCallback opens the body
 * stream; ReadDataCallback then re-arms itself chunk by chunk until the stream reports zero bytes.
 * The fields rsp, req and rs hold the in-flight request, response and read state across these
 * callbacks, which run on thread-pool threads rather than Unity's main thread. onReceive sees
 * every chunk, onReadDataComplected gets the whole body once, and Close tears everything down and
 * detaches both callbacks.
 */
namespace Draravo.Net
{
	using System;
	using System.IO;
	using System.Text;
	using System.Net;
	using System.Security.Cryptography.X509Certificates;
	using UnityEngine;
	using System.Threading;

	public class HttpRequest
	{
		private int InstanceID;
		private HttpWebResponse rsp;
		private HttpWebRequest req;
		private HttpState rs;
		/// <summary>
		/// Milliseconds, as HttpWebRequest.Timeout expects, so 6000 is six seconds; the static
		/// value is shared by every instance.
		/// </summary>
		protected internal static int timeOut = 6000;
		public Uri url;

		public int contentLength;

		public RequestEncrypt onRequestEncrypt;
		public HttpComplectedCallback onReadDataComplected;
		public OnReceive onReceive;
		System.Object locked = new System.Object();
		
		protected internal string SECRET_KEY = "YOUR_SECRET_KEY";
		public int bufferSize = 1024;

		public HttpRequest()
		{
		}

		public HttpRequest(string absoluteUrl)
		{
			url = new Uri(absoluteUrl);
		}

		public HttpRequest(string absoluteUrl, int bufferSize)
		{
			this.bufferSize = bufferSize;
			url = new Uri(absoluteUrl);
		}

		/// <summary>
		/// Accepts the server certificate only when the SSL stack reported no policy errors.
		/// </summary>
		static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)

		{
			return errors == System.Net.Security.SslPolicyErrors.None;
		}

		public void BeginCreateRequest(string data, bool https = false)
		{
			if(Application.internetReachability==NetworkReachability.NotReachable)
			{
				Debug.LogError("NetworkReachability.NotReachable");
				return;
			}
			byte[] byteArray = null;
			if (data != null) {
				byteArray = Encoding.UTF8.GetBytes(data);
			}
			// ServicePointManager's callback is process-wide, so this choice also affects every
			// other request in the app; setting it to null restores default validation.
			if (https)
				ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
			else
				ServicePointManager.ServerCertificateValidationCallback = null;

			req = WebRequest.Create (url.AbsoluteUri) as HttpWebRequest;
			req.Timeout = timeOut; 
			req.KeepAlive=false;
			req.Proxy=null;
			try
			{
				// With no data the request keeps HttpWebRequest's default GET method and sends no
				// body.
				if (byteArray != null) {
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = byteArray.Length;
					
					using (Stream myStream = req.GetRequestStream())
						myStream.Write(byteArray, 0, byteArray.Length);
				}

				// The request is passed as async state so ResponseCallback can recover it to call
				// EndGetResponse.
				var ar = req.BeginGetResponse (ResponseCallback, req);
			}
			catch(WebException e)
			{
				Debug.LogException(e);
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}finally{
			}
		}

		/// <summary>
		/// Clearing both callbacks makes any ReadDataCallback still in flight return at its first
		/// check instead of reading on.
		/// </summary>
		public void Close()
		{
			if(rsp!=null)
				rsp.Close ();
			if(req!=null)
				req.Abort ();
			
			if (rs != null)
			{
				if(rs.ms!=null)
					rs.ms.Close ();
				rs.buffer=null;
			}

			rs = null;
			rsp=null;req=null;
			onReceive=null;
			onReadDataComplected=null;
		}

		protected void ReadDataCallback (IAsyncResult ar)
		{
			lock (locked) {
				try
				{
					if(onReadDataComplected==null && onReceive == null)
						return;

					rs = ar.AsyncState as HttpState;
					// EndRead returns 0 once the body is exhausted, which selects the closing
					// branch below.
					int length=rs.stream.EndRead (ar);
					if (onReceive != null)
						onReceive (length, ref rs.buffer);

					if (length > 0)
					{
						if(onReadDataComplected!=null && rs!=null)
							rs.ms.Write (rs.buffer, 0, length);
						if(rs!=null)
							rs.stream.BeginRead (rs.buffer , 0, rs.bufferSize, ReadDataCallback,  rs);
					} else
					{
						if(rs!=null)
							rs.stream.Close ();

						if(rs!=null)
							rs.response.Close();
						if (onReadDataComplected != null)
						{
							// ToArray returns only the written data, so receivers get the exact
							// body length.
							onReadDataComplected (rs.ms.ToArray());
							rs.ms.Close ();
						}
					}
				}catch(IOException e){
					Debug.LogException(e);
				}
				catch(Exception e){
					Debug.LogException(e);
				}
			}

		}

		protected void ResponseCallback (IAsyncResult ar)
		{
			var request = ar.AsyncState as HttpWebRequest;
			if (request == null) return;
			try{
				rsp = request.EndGetResponse (ar) as HttpWebResponse;
				// Any status other than 200 closes the response without calling either callback.
				if (rsp.StatusCode != HttpStatusCode.OK) {
					rsp.Close();
					return;
				}
				// ContentLength is -1 when the server sends no length header.
				contentLength=(int)rsp.ContentLength;
				rs = new HttpState (bufferSize);
				rs.response=rsp;
				rs.stream = rsp.GetResponseStream ();
				rs.stream.BeginRead (rs.buffer, 0,  rs.bufferSize, ReadDataCallback, rs);
			}catch(Exception e){
				if(rsp!=null)
					rsp.Close();
				Debug.LogException(e);
			}
		}

	}
}
