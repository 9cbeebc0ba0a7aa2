using System;
using System.Collections.Generic;

/// <summary>
/// What the Facebook Graph answers are kept as, in the "facebook" table: the signed-in player's
/// profile, the friends list (gathered page by page, stored by SyncFriends) and the pending app
/// requests. Facebook is not signed in here, so the Graph never answers and LoginFailEvent is not
/// raised.
/// </summary>
public sealed class FacebookManager : DataHandler<FacebookManager>
{
    private List<object> _friends = new List<object>();

    public event Action LoginFailEvent;

    protected override void OnInit()
    {
        _configRelativeURL = null;
        _tableName = "facebook";
        ReloadUserData();
    }

    /// <summary>
    /// The player's profile from the Graph, or null when it could not be read.
    /// </summary>
    public void SetPlayerInfo(Dictionary<string, object> playerInfo)
    {
        if (playerInfo == null)
        {
            DelUserData("player");
            return;
        }
        SetUserData("player", playerInfo);
    }

    /// <summary>
    /// Adds one page of friends; SyncFriends stores them after the last page.
    /// </summary>
    public void SetFriends(List<object> friends)
    {
        _friends.AddRange(friends);
    }

    public void SyncFriends()
    {
        SetUserData("friends", _friends);
        _friends = new List<object>();
    }

    /// <summary>
    /// Keeps the pending requests as FacebookRequestData records.
    /// </summary>
    public void SetAppRequests(List<object> requests)
    {
        List<object> records = new List<object>();
        foreach (object item in requests)
        {
            Dictionary<string, object> request = ObjectConvert.toDictionary(item);
            FacebookRequestData data = new FacebookRequestData();
            data.RequestId = DictionaryConvert.stringValue(request, "id", null);
            data.FromId = DictionaryConvert.stringValue(DictionaryConvert.dictionaryValue(request, "from", null), "id", null);
            data.ToId = DictionaryConvert.stringValue(DictionaryConvert.dictionaryValue(request, "to", null), "id", null);
            records.Add(data.Data);
        }
        SetUserData("appRequests", records);
    }

    /// <summary>
    /// After a request was deleted on Facebook the list is fetched again.
    /// </summary>
    public void DeletedAppRequest()
    {
        FBGraph.GetAppRequests();
    }
}
