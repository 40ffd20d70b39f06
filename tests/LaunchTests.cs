/*
 * Checks what the main view and the login reward show on a first launch, and that a second launch
 * reads an edited saved game back.
 */
using System.IO;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsTheMainViewAndTheLoginReward()
    {
        Launch();

        // A first launch starts with 500 gold, 100 tickets and no diamonds.
        Assert.Equal("500", Text("UIMananger/view_main/text_gold_count"));
        Assert.Equal("100", Text("UIMananger/view_main/text_tickets_count"));
        Assert.Equal("0", Text("UIMananger/view_main/text_dimond_count"));
        Assert.Equal("1", Text("UIMananger/view_main/level_current/text_level_current"));
        Assert.Equal("2", Text("UIMananger/view_main/level_next/text_level_next"));
        // At level 1 there is no last level to show.
        Assert.Null(Find("UIMananger/view_main/level_last/text_level_last"));
        Assert.Equal("Image/f3", Find("UIMananger/view_main/icon_wuQi/Image").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("23:59", Text("UIMananger/view_main/riChangShouYi_time"));
        Assert.True(Find("UIMananger/view_loginReward/panel/days_0").GetComponent<UnityEngine.UI.Toggle>().isOn);
        // Day 1 gives half a day of the income level's glod_gain per minute.
        int gain = WelneLor.ConfigLoadManager.goldConfig.GetData(1).glod_gain;
        Assert.Equal(God.Instance.BigIntToString(gain * 60 * 24 / 2), Text("UIMananger/view_loginReward/panel/days_0/Text_count"));
    }

    [Fact]
    public void SecondLaunchReadsTheSavedGameBack()
    {
        Launch();
        // The saved file is edited between launches, so the second Launch must read it.
        string saved = SavedGame.Replace("<GOLD_COUNT>500</GOLD_COUNT>", "<GOLD_COUNT>1234</GOLD_COUNT>");
        File.WriteAllText(Path.Combine(dataPath, "PlaneData8.dat"), saved);

        Launch();

        // 1234 gold is shown as "1.23K".
        Assert.Equal("1.23K", Text("UIMananger/view_main/text_gold_count"));
    }
}
