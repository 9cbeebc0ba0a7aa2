using System;
using System.Collections.Generic;
using GameHTTP;

/// <summary>
/// The local player: the "userBase" table keeps the user id, made on this device the first time,
/// and the restaurant name. LoginStart asks the game server and the game goes on with the local
/// record whatever the answer, so LoginEndEvent always follows.
/// </summary>
public sealed class UserBaseDataHandler : DataHandler<UserBaseDataHandler>
{
    public GameBaseUserData GameBaseUserData { get; private set; }

    /// <summary>
    /// True in the session that made the user id, i.e. the first time the game is opened.
    /// </summary>
    public bool FirstOpen { get; private set; }

    public event Action LoginEndEvent;

    // Facebook is not signed in here, so these are never raised.
    public event Action FacebookLoginEndEvent;
    public event Action FacebookLoginFailEvent;

    protected override void OnInit()
    {
        _configRelativeURL = null;
        _tableName = "userBase";
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        if (string.IsNullOrEmpty(DictionaryConvert.stringValue(_userData, "userId", null)))
        {
            FirstOpen = true;
            SetUserData("userId", ModuleManager.GetDeviceUniqueIdentifier());
        }
        GameBaseUserData = new GameBaseUserData();
        GameBaseUserData.ReloadData(_userData);
    }

    public string GetUserDataString(string key)
    {
        return DictionaryConvert.stringValue(_userData, key, null);
    }

    public void LoginStart()
    {
        ReloadUserData();

        HTTPRequest request = new HTTPRequest("User", "login", LoginResponse);
        request.SetParams("userId", GameBaseUserData.userId);
        request.PopupType = ErrorPopupType.None;
        request.RequestStart();
    }

    /// <summary>
    /// Any answer, a network error included, ends the login: the game plays offline on the local
    /// record and the device clock.
    /// </summary>
    private void LoginResponse(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != HTTPErrorCode.Ok)
        {
            UnityEngine.Debug.Log("UserBaseDataHandler.LoginStart: no server, playing offline as " + GameBaseUserData.userId);
        }
        Common.SetStringToUserDefaults(GameBaseUserData.userId, "userHashId");
        if (LoginEndEvent != null)
        {
            LoginEndEvent();
        }
    }

    public void UpdateRestaurantName(string name)
    {
        SetUserData("restaurantName", name);
        GameBaseUserData.ReloadData(new Dictionary<string, object> { { "restaurantName", name } });
    }
}
