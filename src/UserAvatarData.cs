/*
 * Loads one avatar texture, either a user's own avatar or a linked platform account's, and reports
 * it through a callback. A caller first sets the target with AddUserAvatarTexture or
 * AddPlatformAvatarTexture, then calls DoLoadAvatarTexture. The texture comes from the avatar
 * cache for the local file path if present; otherwise it is downloaded from URL and optionally
 * cached and written to disk. Both paths end in a handle method that sends a dictionary with the
 * ids and, on success, the texture. That method removes this object from UserAvatarDataHandler
 * when AutoDelete is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserAvatarData
{
	//下载用户头像URL
	public string UserId;
	public string AvatarId;
	//下载用户关联关系的头像
	public string PlatformKey;
	public string PlatformId;

	public string URL;
	/// <summary>
	/// Null after RemoveAvatarTexture, so a download that finishes later produces no callback.
	/// </summary>
	GetAvatarTextureResult _resultCallBack;
	public string Token;
	public bool SaveCache;
	public bool SaveFile;
	public bool AutoDelete;

	void LoadUserAvatarTexture ()
	{
		string savePath = Global.Instance.GetUserAvatarPath (UserId);
		var saveUrl = string.Format ("file://{0}", savePath);
		GameCache.AvatarTextureCacheObject cacheObj = CacheManager.AddAvatarTexture (saveUrl);
		if (cacheObj.Texture != null) {
			Common.Log ("LoadUserAvatarTexture 读取本地缓存图片");
			LoadUserAvatarTextureHandle (cacheObj.Texture);
		} else {
			Common.Log ("LoadUserAvatarTexture URL:" + URL);
			// With no cached texture and no URL, nothing further happens and the callback is never
			// invoked.
			if (URL != null) {
				GameHTTP.WWWLoadTextureHelper.LoadTexture (URL, delegate(object obj) {
					var texture = obj as Texture2D;
					if (texture == null) {
						Common.Log("LoadUserAvatarTexture 获取不到纹理 texture is null");
						LoadUserAvatarTextureHandle();
						return;
					}
					// An 8 by 8 result is treated as a placeholder image and reported like a
					// failed load, without a texture and without caching.
					if(texture.height == 8 && texture.width == 8){
						Common.Log("LoadUserAvatarTexture 判断是问号图片");
						Common.Log("LoadUserAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
						LoadUserAvatarTextureHandle();
						return;
					}
					if (SaveCache) {
						var savedObj = CacheManager.AddAvatarTexture (saveUrl);
						savedObj.SaveTexture (texture);
					}
					if (SaveFile) {
						Global.Instance.SaveAvatarImagePath (texture.EncodeToPNG (), savePath);
					}
					LoadUserAvatarTextureHandle (texture);
					return;
				});
			}
		}
	}

	/// <summary>
	/// Loads the platform avatar texture.
	/// </summary>
	void LoadPlatformAvatarTexture ()
	{
		string savePath = Global.Instance.GetPlatformAvatarPath (PlatformKey, PlatformId);
		var saveUrl = string.Format ("file://{0}", savePath);
		GameCache.AvatarTextureCacheObject cacheObj = CacheManager.AddAvatarTexture (saveUrl);
		if (cacheObj.Texture != null) {
			Common.Log ("LoadPlatformAvatarTexture 读取本地缓存图片");
			LoadPlatformAvatarTextureHandle (cacheObj.Texture);
		} else {
			Common.Log ("LoadPlatformAvatarTexture URL:" + URL);
			if (URL != null) {
				GameHTTP.WWWLoadTextureHelper.LoadTexture (URL, delegate(object obj) {
					var texture = obj as Texture2D;
					if (texture == null) {
						Common.Log("LoadPlatformAvatarTexture 获取不到纹理 texture is null");
						LoadPlatformAvatarTextureHandle();
						return;
					}
					if(texture.height == 8 && texture.width == 8){
						Common.Log("LoadPlatformAvatarTexture 判断是问号图片");
						Common.Log("LoadPlatformAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
						LoadPlatformAvatarTextureHandle();
						return;
					}
					if (SaveCache) {
						var savedObj = CacheManager.AddAvatarTexture (saveUrl);
						savedObj.SaveTexture (texture);
					}
					if (SaveFile) {
						Global.Instance.SaveAvatarImagePath (texture.EncodeToPNG (), savePath);
					}
					LoadPlatformAvatarTextureHandle (texture);
					return;
				});
			}
		}
	}

	public void AddUserAvatarTexture (string userId, string avatarId,string url, bool saveCache = false, bool saveFile = false)
	{
		UserId = userId;
		AvatarId = avatarId;
		URL = url;
		SaveCache = saveCache;
		SaveFile = saveFile;
		// Token joins the two ids with no separator; for example, user "12" and avatar "3" give
		// "123".
		Token = string.Format ("{0}{1}", userId, avatarId);
	}

	public void AddPlatformAvatarTexture (string platformKey,string platformId, string url, bool saveCache = false, bool saveFile = false)
	{
		PlatformKey = platformKey;
		PlatformId = platformId;
		URL = url;
		SaveCache = saveCache;
		SaveFile = saveFile;
		Token = string.Format ("{0}{1}", platformKey, platformId);
	}

	public void DoLoadAvatarTexture (GetAvatarTextureResult callback)
	{
		_resultCallBack = callback;
		// UserId decides the path, and AddPlatformAvatarTexture does not clear it, so a reused
		// object first set up for a user keeps loading the user avatar.
		if (UserId != null) {
			LoadUserAvatarTexture ();
		} else {
			LoadPlatformAvatarTexture ();
		}
	}

	public void RemoveAvatarTexture (){
		_resultCallBack = null;
	}

	void LoadUserAvatarTextureHandle (Texture2D texture = null)
	{
		Dictionary<string, object> result = new Dictionary<string, object> ();
		result["userId"] = UserId;
		// Callers tell success from failure by whether the "texture" key is present.
		if (texture != null) {
			result ["texture"] = texture;
		}
		if (_resultCallBack != null) {
			try {
				// Exceptions thrown by the callback are logged so the AutoDelete cleanup below
				// still runs.
				_resultCallBack.Invoke (result);
			} catch (Exception e) {
				Debug.LogWarning ("LoadUserAvatarTextureHandle: error > " + e.Message);
			}
		}
		if (AutoDelete) {
			ConfigHandler<UserAvatarDataHandler>.Instance.RemoveAvatarTextureCallBack (this);
		}
	}

	void LoadPlatformAvatarTextureHandle (Texture2D texture = null)
	{
		Dictionary<string, object> result = new Dictionary<string, object> ();
		result["platformKey"] = PlatformKey;
		result["platformId"] = PlatformId;
		if (texture != null) {
			result ["texture"] = texture;
		}
		if (_resultCallBack != null) {
			// Exceptions from the callback are dropped without logging, and the AutoDelete cleanup
			// below still runs.
			try {
				_resultCallBack.Invoke (result);
			} catch (Exception) {}
		}
		if (AutoDelete) {
			ConfigHandler<UserAvatarDataHandler>.Instance.RemoveAvatarTextureCallBack (this);
		}
	}
}
