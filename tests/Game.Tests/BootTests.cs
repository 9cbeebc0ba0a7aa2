using System.Text.RegularExpressions;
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
        Assert.True(GameRun.Until(() => EducationNode.Instance.mainData.getRealGold > gold, 60));
        Assert.NotNull(GRoot.inst.FindByPath("EducationAdapterNode/mainNode/topNode/goldNode/countLabel"));
    }

    [Fact]
    public void J36_ARestartOverTheSameDataComesBackWithTheSavedGoldAndLevel()
    {
        string data = GameRun.NewDataPath();
        string first = GameRun.RunHost(data, "wait 25", "show", "quit");
        string second = GameRun.RunHost(data, "wait 8", "show", "quit");
        Assert.Equal(UserIdOf(first), UserIdOf(second));
        Assert.True(GoldOf(first) > 0);
        Assert.True(GoldOf(second) >= GoldOf(first));
        Assert.Equal(LevelOf(first), LevelOf(second));
    }

    static string UserIdOf(string log)
    {
        return Regex.Match(log, @"playing offline as (\S+)").Groups[1].Value;
    }

    static double GoldOf(string log)
    {
        return double.Parse(Regex.Match(log, @"goldNode \(GoldNode:GComponent\)\s+.*\s+.*\s+countLabel \(GTextField\) ""(\d+)").Groups[1].Value);
    }

    static string LevelOf(string log)
    {
        return Regex.Match(log, @"levelLabel \(GTextField\) ""([^""]+)""").Groups[1].Value;
    }
}
