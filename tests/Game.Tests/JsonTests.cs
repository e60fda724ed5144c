/*
 * Two JSON round trips through PlayerPrefs. LevelBlock.ReadFromTag merges star scores and a pin
 * count from the LEVEL_PARAMETERS JSON into a level read from XML, and PrefsHash saves and reloads
 * nested values.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class JsonTests
{
    [Fact]
    public void LevelBlockTakesStarScoresFromParametersJson()
    {
        GameRun.Fresh();
        PlayerPrefs.SetString("LEVEL_PARAMETERS", "{\"LEVELS\":{\"level_01\":{\"star_1\":100,\"star_2\":200.9,\"min_pins\":7}}}");
        BELVONIATag group = new FPLXML("<LevelGroup unlockStars=\"3\"><Level name=\"One\" packageId=\"p2\" resource=\"Levels/level_01\" /></LevelGroup>").Children["LevelGroup"];
        group.Children["Level"].SetBoolAttribute("tutorial", true);

        LevelData level = LevelBlock.ReadFromTag(group, 0, 1).LevelsOnBlock[0];

        Assert.Equal(100, level.OneStarScore);
        // The JSON holds 200.9 and the level reports 200, so the fraction is dropped on reading,
        // not rounded.
        Assert.Equal(200, level.TwoStarsScore);
        Assert.Equal(7, level.PinsToPass);
        Assert.True(level.IsTutorialLevel);
    }

    [Fact]
    public void PrefsHashKeepsNestedValues()
    {
        GameRun.Fresh();
        PrefsHash saved = new PrefsHash("counters");
        saved.value["name"] = "a \"quoted\" name";
        saved.value["plays"] = 3;
        saved.value["list"] = new ArrayList { 1.5, true, null, new Hashtable { { "k", "v" } } };
        saved.Save();

        Hashtable read = new PrefsHash("counters").value;

        Assert.Equal("a \"quoted\" name", read["name"]);
        // The int 3 saved comes back as the double 3.0; a boxed int would not equal it here.
        Assert.Equal(3.0, read["plays"]);
        ArrayList list = (ArrayList)read["list"];
        Assert.Equal(new object[] { 1.5, true, null }, list.GetRange(0, 3).ToArray());
        Assert.Equal("v", ((Hashtable)list[3])["k"]);
    }
}
