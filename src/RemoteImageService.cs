/*
 * Wraps the server calls used for image sharing: requesting a signed upload URL, PUTting image or
 * GIF bytes to it, and asking whether an uploaded key exists. Each server request first gets a
 * user auth ticket through getUserAuthTicket and appends it to the query string. It then hands
 * UserService.Get a handler that deserializes the JSON reply. Callers call GetUploadUrl, upload
 * with one of the Upload methods using the returned UploadUrl, and then call checkRemoteFileExists
 * with its key. Results arrive through callbacks.
 */
using Server;
using System.Security.Principal;
using Newtonsoft.Json;
using Engine.Storage;
using UnityEngine;
using System;
using System.Linq;
using HTTP;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Collections;
using ZenriVik.Server.Auth;

//Responsible for getting remote file URLs for uploading and sharing.
public class RemoteImageService : MonoBehaviour, IRemoteService
{

	/// <summary>
	/// Filled from the server's JSON reply; contentType is not in the reply and is set afterwards
	/// from the request.
	/// </summary>
	public class UploadUrl {
		public ContentTypes contentType;
		public string signed_request;
		public string url;
		public string key;
	}

	/// <summary>
	/// Deserialized from the existence check reply; a null instance means the reply could not be
	/// parsed.
	/// </summary>
	public class RemoteFileMetadata {
		public string key;
		public bool exists;
		public Hashtable metadata;
	}
	
	/// <summary>
	/// Maps each supported ContentTypes value to the MIME string used in the query and in the
	/// Content-Type header.
	/// </summary>
	private static Dictionary<ContentTypes, string> s_contentTypes;
	static RemoteImageService() {
		s_contentTypes = new Dictionary<ContentTypes, string>();
		s_contentTypes.Add(ContentTypes.Jpg, "image/jpeg");
		s_contentTypes.Add(ContentTypes.Png, "image/png");
		s_contentTypes.Add(ContentTypes.Gif, "image/gif");
	}
	
	#region
	private string ContentTypeString(ContentTypes type) {
		string ret = string.Empty;
		// TryGetValue overwrites ret with null when the type is unmapped, so ContentTypes.Unknown
		// yields null, not an empty string.
		s_contentTypes.TryGetValue(type, out ret);
		return ret;
	}
	/// <summary>
	/// Requests an upload URL from server. Uses the URL to upload the content and returns the public URL where it will find the content once upload completes.
	/// </summary>
	public void GetUploadUrl(ContentTypes contentType, Action<UploadUrl> onResult, Action onFail = null) {
		if (contentType == ContentTypes.Unknown) {
			throw new System.ComponentModel.InvalidEnumArgumentException("contentType");
		}
		
		// Any exception raised while parsing, or inside onResult, is logged and routed to onFail.
		UserService.OnResponseHandler handler = (string response, int code) => {
			try {
				var uploadUrl = JsonConvert.DeserializeObject<UploadUrl>(response);
				uploadUrl.contentType = contentType;
				if (onResult != null) {
					onResult(uploadUrl);
				}
			}
			catch (Exception e) {
				UnityEngine.Debug.LogException(e);
				
				if (onFail != null) {
					onFail();
				}
			}
		};
		
		ZenriVik.Server.Auth.SteamAuthenticationService auth = Server.Remote.Services.Get<ZenriVik.Server.Auth.SteamAuthenticationService>();
		// The request is built inside the ticket callback because the ticket may arrive only
		// later.
		getUserAuthTicket(delegate(string authTicket) {
			string contentTypeStr = ContentTypeString(contentType);
			string url = string.Format ("/image/auth/get_upload_url?contentType={0}&auth_ticket={1}", contentTypeStr, authTicket);
			UserService.Get(url, handler);
		});	
	}
	
	public void getUserAuthTicket (Action<string> OnUserTicketReceive) {
		ZenriVik.Server.Auth.SteamAuthenticationService auth = Server.Remote.Services.Get<ZenriVik.Server.Auth.SteamAuthenticationService>();
		// Without a valid user, a token is fetched asynchronously; otherwise the existing hex
		// ticket is passed on at once, so the callback may run before this method returns.
		if (!auth.isValidUser()) {
			auth.getToken(delegate(string ticket) {
				OnUserTicketReceive(ticket);
			}
			);
		} else {
			OnUserTicketReceive(auth.getHexTicket());
		}
	}
	
	/// <summary>
	/// Upload content to the specified URL.
	/// </summary>
	public void UploadToUrl(byte[] content, UploadUrl uploadUrl, Action onUploaded = null) {	
		
		var request = new Request("PUT", uploadUrl.signed_request);
		// The object is sent with a public-read ACL header, so the url from the same UploadUrl can
		// be shared.
		request.headers.Set("x-amz-acl", "public-read");
		request.headers.Set("Content-Type", ContentTypeString(uploadUrl.contentType));
		request.Bytes = content;
		// onUploaded runs whenever Send reports a result; the result itself is not inspected, so
		// callers confirm the upload with checkRemoteFileExists.
		request.Send((result) => {
			if (onUploaded != null) {
				onUploaded();
			}
		});
	}
	
	/// <summary>
	/// Upload content to the specified URL.
	/// </summary>
	public HTTP.Request UploadToUrlReturnRequest(byte[] content, UploadUrl uploadUrl, Action onUploaded = null) {	
		
		var request = new Request("PUT", uploadUrl.signed_request);
		request.headers.Set("x-amz-acl", "public-read");
		request.headers.Set("Content-Type", ContentTypeString(uploadUrl.contentType));
		request.Bytes = content;
		request.Send((result) => {
			if (onUploaded != null) {
				onUploaded();
			}
		});
		// Returning the request lets callers poll its UploadProgress while waiting.
		return request;
	}
	
	[Obsolete]
	public bool UploadAsPng(Texture2D texture, UploadUrl uploadUrl, Action onUploaded = null) {
		if (uploadUrl.contentType != ContentTypes.Png) {
			throw new System.ComponentModel.InvalidEnumArgumentException("uploadUrl.contentType");
		}
		// true only means the upload was started; any exception from encoding or sending is
		// swallowed and reported as false.
		try {
			var pngBytes = texture.EncodeToPNG();
			UploadToUrlReturnRequest(pngBytes, uploadUrl, onUploaded);
			return true;
		} catch { }
		return false;
	}
	
	public HTTP.Request UploadAsPngReturnRequest(Texture2D texture, UploadUrl uploadUrl, Action onUploaded = null) {
		if (uploadUrl.contentType != ContentTypes.Png) {
			throw new System.ComponentModel.InvalidEnumArgumentException("uploadUrl.contentType");
		}
		try {
			var pngBytes = texture.EncodeToPNG();
			return UploadToUrlReturnRequest(pngBytes, uploadUrl, onUploaded);
		} catch { }
		// null means that encoding or starting the upload threw.
		return null;
	}
	
	public void checkRemoteFileExists(string imageUploadUrl, Action<RemoteFileMetadata> onResult) {
		ZenriVik.Server.Auth.SteamAuthenticationService auth = Server.Remote.Services.Get<ZenriVik.Server.Auth.SteamAuthenticationService>();
		getUserAuthTicket(delegate(string authTicket) {
			string url = string.Format ("/image/shared/{0}?auth_ticket={1}", imageUploadUrl, authTicket);
			UserService.OnResponseHandler handler = (string response, int code) => {
				RemoteFileMetadata remoteFileMetadata = null;
				try {
					remoteFileMetadata = JsonConvert.DeserializeObject<RemoteFileMetadata>(response);
				}
				catch (Exception e) {
					UnityEngine.Debug.LogException(e);
				}
				// onResult is called even when parsing failed, and then receives null.
				if(onResult != null) {
					onResult(remoteFileMetadata);
				}
			};
			UserService.Get(url, handler);
		});	
	}
	
	public void MakeGif(string name, string path, List<Texture2D> textures, Action onGifMade = null, Action<float> onFrameProcessed = null) {
		var stream = CaptureTheGIF.MakeFile(path, name);
		// The frame delay is the reciprocal of the configured rate, e.g. 10 frames per second
		// gives 0.1 seconds per frame.
		CaptureTheGIF.Instance.MakeGif(textures, 1f/GameServices.Get<SnapshotService>().GifFramesPerSecond, stream, true, onGifMade, onFrameProcessed);
	}
	
	public bool UploadAsGif(UploadUrl uploadUrl, Action onUploaded = null) {
		if (uploadUrl.contentType != ContentTypes.Gif) {
			throw new System.ComponentModel.InvalidEnumArgumentException("uploadUrl.contentType");
		}
		try {
			// Reads whatever file CaptureTheGIF.filePath names; if it cannot be read, the
			// exception is swallowed and false is returned.
			var gifBytes = File.ReadAllBytes(CaptureTheGIF.filePath);
			UploadToUrlReturnRequest(gifBytes, uploadUrl, onUploaded);
			return true;
		} catch { }
		return false;
	}
	
	public HTTP.Request UploadAsGifReturnRequest(UploadUrl uploadUrl, Action onUploaded = null) {
		
		if (uploadUrl.contentType != ContentTypes.Gif) {
			throw new System.ComponentModel.InvalidEnumArgumentException("uploadUrl.contentType");
		}
		try {
			var gifBytes = File.ReadAllBytes(CaptureTheGIF.filePath);
			return UploadToUrlReturnRequest(gifBytes, uploadUrl, onUploaded);
		} catch { }
		return null;
	}
	#endregion
}
