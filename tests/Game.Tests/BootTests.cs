using System.IO;
using Newtonsoft.Json.Linq;
using EducationUI;
using FairyGUI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J1-J4 and J36: the start from the host to the playable main screen, and the state kept over a restart.</summary>
public class BootTests
{
    [Fact]
    public void J1_BootReachesTheEducationSceneAndClosesTheLoadingWindow()
    {
        GameRun.Boot();
        GameRun.Seconds(1);
        Assert.Equal((int)SceneName.Education, SceneManager.GetActiveScene().buildIndex);
        for (int i = 0; i < GRoot.inst.numChildren; i++)
            Assert.IsNotType<LoadingWindow>(GRoot.inst.GetChildAt(i));
    }

    [Fact]
    public void J2_ModulesLoadConfigsAndTablesOfTheCurrentWorld()
    {
        GameRun.Boot();
        Assert.Equal(5, DataHandler<HouseDataHandler>.Instance.houseDataList.Count);
        Assert.NotNull(DataHandler<ResourceDataHandler>.Instance.GetCacheConfig(ResourceData.ResourceGem));
        Assert.Equal("main", EducationNode.Instance.mainData.currentEventData.config.Key);
    }

    [Fact]
    public void J3_OfflineLoginKeepsALocalUser()
    {
        GameRun.Boot();
        Assert.False(string.IsNullOrEmpty(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId));
    }

    [Fact]
    public void J4_MainScreenHasHousesAndDisastersAndEarnsGold()
    {
        GameRun.Boot();
        UnitManager units = EducationNode.Instance.unitMgr;
        Assert.NotEmpty(units.houses);
        Assert.NotEmpty(units.disasters);
        double gold = EducationNode.Instance.mainData.getRealGold;
        // No input: the houses make people on their timer and the disasters hunt them; on a first
        // start the disasters may circle the first walkers, who wait for a touch, for a while.
        Assert.True(GameRun.Until(() => EducationNode.Instance.mainData.getRealGold > gold, 300));
        Assert.NotNull(GRoot.inst.FindByPath("EducationAdapterNode/mainNode/topNode/goldNode/countLabel"));
    }

    [Fact]
    public void J36_ARestartOverTheSavedDataComesBackWithTheSameUserGoldAndLevel()
    {
        GameRun.Boot();
        EducationData data = EducationNode.Instance.mainData;
        Assert.Equal("main", SingletonData<SettingManager>.Instance.currentSceneName);
        data.outputAddGold(12345);
        data.upgradeLevel();
        GameRun.Seconds(1);
        // Leaving focus writes the saves at once, as a phone going to the background does.
        UnityEngine.Engine.SendMessageToAll("OnApplicationFocus", false);
        double gold = data.getRealGold;
        int level = DataHandler<UserDataHandler>.Instance.GameUserData.userLevel;
        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        string copy = GameRun.CopyData();
        UnityEngine.Engine.SendMessageToAll("OnApplicationFocus", true);
        string log = GameRun.RunHost(copy, "until SceneLoaded buildIndex Education", "wait 2", "quit");

        Assert.Contains("SceneLoaded buildIndex Education", log);
        Assert.Contains("playing offline as " + userId, log);
        JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(copy, "PlayerPrefs.json")));
        Assert.True((double)JObject.Parse((string)prefs["resource"])["main"][data.currentGoldKey.ToString()]["count"] >= gold);
        // The restarted game plays on, so it may have earned more since.
        Assert.True(level > 1 && (int)JObject.Parse((string)prefs["user"])["user"]["level"] >= level);
    }
}
