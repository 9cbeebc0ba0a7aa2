/*
 * Data handler for the userDefaults table. Init reloads the saved data, and DropDB replaces it
 * with an empty dictionary and saves.
 */
using System.Collections.Generic;
using UnityEngine;

sealed class UserDefaultsDataHandler : DataHandler<UserDefaultsDataHandler>
{
	public override void DropDB()
	{
		_userData = new Dictionary<string, object>();
		SaveUserData();
	}

	protected override void OnInit()
	{
		_configRelativeURL = null;
        _tableName = "userDefaults";
        ReloadUserData();
	}
}
