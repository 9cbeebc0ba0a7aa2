using System.Collections.Generic;
/// <summary>
/// 用于缓存玩家数据
/// 对应所有不同表结构的模块
/// </summary>
public class PlayerBaseData : IReloadData
{
	public const string DefaultAvatarId = "1";
	/// <summary>
	/// Seconds added to updateTime before the data counts as outdated; with updateTime 1000, it is
	/// outdated from NTP time 1180 on.
	/// </summary>
	public const int PlayOutDatedInterval = 180;

	protected Dictionary<string, object> _data = new Dictionary<string,object>();
	private string _userName;
	public bool notCheckMySelf;

	public Dictionary<string, object> Data {
		get
		{
			return _data;
		}
	}

	/// <summary>
	/// 获取玩家自己ID
	/// </summary>
	/// <value>The user identifier.</value>
	public string userId {
		get;
		protected set;
	}
	/// <summary>
	/// 获取玩家自己Name
	/// </summary>
	/// <value>The name of the user.</value>
	public string userName {
		get{
			// For the local player the name always comes from UserBaseDataHandler, so the value
			// set from the payload is ignored.
			if (isMySelf) {
				return DataHandler<UserBaseDataHandler>.Instance.GetUserDataString("userName");
			}else{
				return _userName;
			}
		}
		protected set{
			_userName = value;
		}
	}

	/// <summary>
	/// 获取玩家自己Avatar
	/// </summary>
	/// <value>The platform avatar id.</value>
	public string avatar {
		get;
		protected set;
	}

	/// <summary>
	/// 获取玩家自己“最近游戏时间”，这里是指最后一次游戏时间，在显示给他人的时候要用这个
	/// </summary>
	/// <value>The last update time.</value>
	public int lastLoginTime {
		get;
		protected set;
	}

	/// <summary>
	/// 是否是玩家自己的数据
	/// </summary>
	/// <value><c>true</c> if is my self; otherwise, <c>false</c>.</value>
	public bool isMySelf {
		get { 
			// Lets a copy of the local player's data be treated as another player's, which also
			// switches userName to the stored value.
			if (notCheckMySelf) {
				return false;
			}
			return userId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId; 
		}
	}

	/// <summary>
	/// 数据刷新时间
	/// </summary>
	public int updateTime{ get; protected set; }

	/// <summary>
	/// 数据是否过期
	/// </summary>
	public bool outdated{ get{ return updateTime + PlayOutDatedInterval <= NTPManager.Instance.time; } }

	#region implemented abstract members of PlayerData

	public virtual void ReloadData (Dictionary<string, object> data)
	{
		if (DictionaryConvert.isEmpty (data)) {
			return;
		}
		DictionaryConvert.addEntriesFromDictionary (_data, data);
		userId = DictionaryConvert.stringValue (_data, "userId", null);
		userName = DictionaryConvert.stringValue (_data, "userName", null);
		// "avatar" takes priority over "userAvatar"; either missing falls back to DefaultAvatarId.
		if (_data.ContainsKey("avatar")) {
			avatar = DictionaryConvert.stringValue (_data, "avatar", DefaultAvatarId);
		} else {
			avatar = DictionaryConvert.stringValue (_data, "userAvatar", DefaultAvatarId);
		}
		lastLoginTime = DictionaryConvert.intValue (_data, "lastLoginTime", 0);
	}

	#endregion
}
