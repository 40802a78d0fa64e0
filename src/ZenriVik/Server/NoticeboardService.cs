/*
 * Fetches the latest noticeboard entry from the server and passes only its url to the caller.
 */
using Server;
using System.Security.Principal;
using Newtonsoft.Json;
using Engine.Storage;
using UnityEngine;
using System;
using HTTP;

namespace ZenriVik.Server {
	public class NoticeboardService : IRemoteService
	{


		public NoticeboardService() {
		}

		public void GetLatest(Action<string> onResult, Action onFail = null) {

			UserService.OnResponseHandler handler = (string response, int code) => {
				try {
					// Any exception here, including one raised in onResult, is logged and routed
					// to onFail.
					var noticeboardResponse = JsonConvert.DeserializeObject<NoticeboardService.LatestResponse>(response);
					if (onResult != null) {
						onResult(noticeboardResponse.url);
					}
				}
				catch (Exception e) {
					UnityEngine.Debug.LogException(e);
					if (onFail != null) {
						onFail();
					}
				}
			};


			UserService.Get("/noticeboard/latest", handler);	
		}


		/// <summary>
		/// Mirrors the server's JSON reply; GetLatest reads only url.
		/// </summary>
		public class LatestResponse
		{
			public string name;
			public string url;
			public string modified;
			public string token;
			public string content_type;
			public int size;
		}
	}
}
