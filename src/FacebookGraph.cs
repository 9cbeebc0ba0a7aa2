/*
 * Wrappers around Facebook Graph API calls for the player profile, friends, app requests and photo
 * sharing. They hand parsed results to the FacebookManager data handler. Queries go through
 * GetQueryResult as GET requests. The friend callbacks pass themselves to GetPagingResult, so each
 * page is cached in turn and SyncFriends runs once there is no next link. FacebookRequestData is a
 * plain record for one app request that converts to and from a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Facebook.Unity;


public class FacebookRequestData
{
	private string _requestId;

	public string RequestId
	{
		get { return _requestId; }
		set { _requestId = value; }
	}

	private string _fromId;

	public string FromId
	{
		get { return _fromId; }
		set { _fromId = value; }
	}

	private string _requestType;

	public string RequestType
	{
		get { return _requestType; }
		set { _requestType = value; }
	}

	private int _requestTime;

	public int RequestTime
	{
		get { return _requestTime; }
		set { _requestTime = value; }
	}

	private string _toId;

	public string ToId
	{
		get { return _toId; }
		set { _toId = value; }
	}

	/// <summary>
	/// toTokens is neither written by Data nor read by Reload.
	/// </summary>
	public List<string> toTokens;

	private bool _synced;

	public bool Synced
	{
		get { return _synced; }
		set { _synced = value; }
	}

	private bool _completed;

	public bool Completed
	{
		get { return _completed; }
		set { _completed = value; }
	}

	/// <summary>
	/// Builds a new dictionary on every read. Null strings are left out, while requestTime and
	/// synced are always written; with only RequestId "r1" set, the result is requestId "r1",
	/// requestTime 0 and synced false.
	/// </summary>
	public Dictionary<string, object> Data
	{
		get
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			if (_requestId != null)
			{
				data["requestId"] = _requestId;
			}
			if (_requestType != null)
			{
				data["requestType"] = _requestType;
			}
			data["requestTime"] = _requestTime;
			if (_fromId != null)
			{
				data["fromId"] = _fromId;
			}
			if (_toId != null)
			{
				data["toId"] = _toId;
			}

			data["synced"] = _synced;
			return data;
		}
	}

	/// <summary>
	/// Overwrites six fields from the dictionary, with synced falling back to false. Completed and
	/// toTokens keep their values.
	/// </summary>
	public void Reload(Dictionary<string, object> data)
	{
		_requestId = DictionaryConvert.stringValue(data, "requestId");
		_requestType = DictionaryConvert.stringValue(data, "requestType");
		_requestTime = DictionaryConvert.intValue(data, "requestTime");
		_fromId = DictionaryConvert.stringValue(data, "fromId");
		_toId = DictionaryConvert.stringValue(data, "toId");
		_synced = DictionaryConvert.boolValue(data, "synced", false);
	}
}

/// <summary>
/// Facebook Graph.
/// </summary>
public static class FBGraph
{
	/*-----------------facebook logged----------------------*/

	public static void GetQueryResult(string nextQuery, FacebookDelegate<IGraphResult> callback)
	{
		FB.API(nextQuery, HttpMethod.GET, callback);
	}

	/// <summary>
	/// Returns true only when a next-page request was sent, which tells the caller its callback
	/// will run again.
	/// </summary>
	public static bool GetPagingResult(object data, FacebookDelegate<IGraphResult> callback)
	{
		string nextUrl = GraphUtil.DeserializeNextURL(data);
		if (nextUrl != null)
		{
			GetQueryResult(nextUrl, callback);
		}
		return nextUrl != null;
	}

	public static void GetPlayerInfo()
	{
		GetQueryResult("/me?fields=id,name,email,picture.width(320).height(320)", GetPlayerInfoCallback);
	}

	static void GetPlayerInfoCallback(IGraphResult result)
	{
		Debug.Log("GetPlayerInfoCallback");
		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);
			return;
		}
		Debug.Log(result.RawResult);

		string userName;

		// The player info is set only when the result contains a name; otherwise SetPlayerInfo
		// gets null.
		if (Utilities.TryGetValue(result.ResultDictionary, "name", out userName))
		{
			DataHandler<FacebookManager>.Instance.SetPlayerInfo(result.ResultDictionary as Dictionary<string, object>);
		}
		else
		{
			DataHandler<FacebookManager>.Instance.SetPlayerInfo(null);
		}
	}

	public static void GetPlayerPicture()
	{
		string pictureQuery = GraphUtil.GetPictureQuery("me", 100, 100);
		// The picture query only logs its result; a returned texture is not stored or passed on.
		GetQueryResult(pictureQuery,
		(result) =>
		{
			Debug.Log("PlayerPictureCallback");
			if (result.Error != null)
			{
				Debug.LogError(result.Error);
				return;
			}

			if (result.Texture == null)
			{
				Debug.Log("PlayerPictureCallback: No Texture returned");
				return;
			}
		});
	}

	public static void GetFriends()
	{
		GetQueryResult("/me/friends?fields=id,name,picture.width(320).height(320)&limit=100", GetFriendsCallback);
	}

	static void GetFriendsCallback(IGraphResult result)
	{
		Debug.Log("GetFriendsCallback");
		// Only this callback checks for a null result before reading Error.
		if (result == null)
		{
			Debug.LogWarning("GetFriendsCallback result is null");
			return;
		}

		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);
			return;
		}

		Debug.Log(result.RawResult);

		object friendsH;
		// Each page's "data" list is cast to List<object> and passed to SetFriends separately, so
		// SetFriends runs once per page.
		if (result.ResultDictionary.TryGetValue("data", out friendsH))
		{
			CacheFriends((List<object>)friendsH);
		}

		// When a next link exists, the same callback is queued for the next page. SyncFriends runs
		// only on the page that has no next link; if every page holds 100 friends, 250 friends
		// means three callbacks, three SetFriends calls and one SyncFriends.
		if (!GetPagingResult(result.ResultDictionary, GetFriendsCallback))
		{
			DataHandler<FacebookManager>.Instance.SyncFriends();
		}
	}

	public static void GetInvitableFriends()
	{
		// Uses the same paging and caching flow as GetFriends, but for invitable friends.
		GetQueryResult("/me/invitable_friends?fields=id,name&limit=100", GetInvitableFriendsCallback);
	}

	static void GetInvitableFriendsCallback(IGraphResult result)
	{
		Debug.Log("GetInvitableFriendsCallback");
		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);
			return;
		}

		Debug.Log(result.RawResult);

		object friendsH;
		if (result.ResultDictionary.TryGetValue("data", out friendsH))
		{
			CacheFriends((List<object>)friendsH);
		}

		if (!GetPagingResult(result.ResultDictionary, GetInvitableFriendsCallback))
		{
			DataHandler<FacebookManager>.Instance.SyncFriends();
		}
	}

	private static void CacheFriends(List<object> newFriends)
	{
		DataHandler<FacebookManager>.Instance.SetFriends(newFriends);
	}

	private static void LoadFriendImgFromID(string userID, Action<Texture> callback)
	{
		// The callback runs only when the request succeeds and returns a texture; errors and
		// missing textures are just logged.
		GetQueryResult(
			GraphUtil.GetPictureQuery(userID, 128, 128),
			(IGraphResult result) =>
			{
				if (result.Error != null)
				{
					Debug.LogError(result.Error + ": for friend " + userID);
					return;
				}

				if (result.Texture == null)
				{
					Debug.Log("LoadFriendImg: No Texture returned");
					return;
				}

				callback(result.Texture);
			}
		);
	}

	/*-----------------facebook request----------------------*/
	/// <summary>
	/// 获取 app request.
	/// </summary>
	public static void GetAppRequests()
	{
		GetQueryResult("/me/apprequests", GetAppRequestsCallback);
	}

	static void GetAppRequestsCallback(IGraphResult result)
	{
		Debug.Log("GetAppRequestsCallback");
		if (result.Error != null)
		{
			Debug.LogWarning("facebook 链接失败: " + result.Error);
			return;
		}

		Debug.Log(result.RawResult);

		object requestsH;
		// Only the first page of requests is handed on; no paging link is followed here.
		if (result.ResultDictionary.TryGetValue("data", out requestsH))
		{
			List<object> requests = ((List<object>)requestsH);
			DataHandler<FacebookManager>.Instance.SetAppRequests(requests);
		}
	}

	/// <summary>
	/// 删除app request.
	/// </summary>
	/// <param name="requestId">Request identifier.</param>
	public static void DeleteAppRequest(string requestId)
	{
		// The request id itself is the Graph path for the DELETE call; on success FacebookManager
		// is told through DeletedAppRequest.
		FB.API(requestId, HttpMethod.DELETE, DeleteAppRequestsCallback);
	}

	static void DeleteAppRequestsCallback(IGraphResult result)
	{
		Debug.Log("DeleteAppRequestsCallback");
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}

		Debug.Log(result.RawResult);
		DataHandler<FacebookManager>.Instance.DeletedAppRequest();
	}

	/*-----------------facebook 分享----------------------*/
	public static void SharePhotos(string title, byte[] screenshot, FacebookDelegate<IGraphResult> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("caption", title);
		// Time.time in the file name gives each upload a different name. The caption and image are
		// sent as form fields to "me/photos", and the caller's callback gets the result.
		string screenshotName = "Share_" + Time.time + ".png";
		form.AddBinaryData("image", screenshot, screenshotName);

		Debug.Log("trying to post screenshot");
		FB.API("me/photos", HttpMethod.POST, callback, form);
	}
}
