using System;
using UnityEngine;

/// <summary>
/// The game's REST client: GET requests to the game's server, answered on the main thread. The
/// server's base address is a setting (the USER_SERVICE_URL environment variable, else this
/// machine). When the server can't be reached the handler gets a null response and code 0.
/// </summary>
public static class UserService
{
	public delegate void OnResponseHandler(string response, int code);

	public const string BaseUrlSetting = "USER_SERVICE_URL";
	public const string DefaultBaseUrl = "http://127.0.0.1:8765";

	private static string s_baseUrl;

	public static string BaseUrl
	{
		get
		{
			if (string.IsNullOrEmpty(s_baseUrl))
			{
				var setting = Environment.GetEnvironmentVariable(BaseUrlSetting);
				s_baseUrl = string.IsNullOrEmpty(setting) ? DefaultBaseUrl : setting;
			}
			return s_baseUrl;
		}
		set { s_baseUrl = value; }
	}

	/// <summary>
	/// Sends GET baseUrl + relativePath. With authenticate, the user's Steam ticket (when there is
	/// one) goes along in a header.
	/// </summary>
	public static void Get(string relativePath, OnResponseHandler handler, bool authenticate = true)
	{
		string url = BaseUrl.TrimEnd('/') + relativePath;
		HTTP.Request request;
		try
		{
			request = new HTTP.Request("GET", url);
		}
		catch (Exception e)
		{
			Debug.LogError("UserService: bad address " + url + ": " + e.Message);
			Respond(handler, null, 0);
			return;
		}

		if (authenticate)
		{
			var auth = Server.Remote.Service<ZenriVik.Server.Auth.SteamAuthenticationService>();
			string ticket = auth != null ? auth.getHexTicket() : null;
			if (ticket != null)
			{
				request.headers.Set("X-Auth-Ticket", ticket);
			}
		}

		request.Send(done =>
		{
			if (done.exception != null || done.response == null)
			{
				Debug.LogError("UserService: GET " + url + " failed: " + (done.exception != null ? done.exception.Message : "no response"));
				Respond(handler, null, 0);
				return;
			}

			if (done.response.status >= 400)
			{
				Debug.LogError("UserService: GET " + url + " answered " + done.response.status + " " + done.response.message);
			}
			Respond(handler, done.response.Text, done.response.status);
		});
	}

	private static void Respond(OnResponseHandler handler, string response, int code)
	{
		if (handler != null)
		{
			handler(response, code);
		}
	}
}
