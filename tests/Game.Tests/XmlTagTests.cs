/*
 * Reads level status XML through FPLXML and PlayerLevelStatus. Each Level tag is parsed and
 * written back, then placed under a new Levels root. The serialized text must equal the input,
 * including attribute order and indentation. A Level tag without maxPins gives null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class XmlTagTests
{
    [Fact]
    public void LevelStatusDocumentReadsAndWritesBackUnchanged()
    {
        GameRun.Fresh();
        string document = "<Levels>\n  <Level id=\"p2-level-0\" stars=\"3\" perfection=\"true\" maxPins=\"12\" maxScore=\"1500\" />\n" +
            "  <Level id=\"p2-level-1\" stars=\"1\" perfection=\"false\" maxPins=\"4\" maxScore=\"300\" />\n</Levels>";
        List<BELVONIATag> written = new List<BELVONIATag>();
        foreach (BELVONIATag tag in new FPLXML(document).Children["Levels"].ChildrenList["Level"])
        {
            written.Add(PlayerLevelStatus.WriteToTag(PlayerLevelStatus.CreateFromTag(tag)));
        }
        BELVONIATag levels = new BELVONIATag("Levels");
        levels.ChildrenList["Level"] = written;
        FPLXML output = new FPLXML();
        output.AddChild(levels);

        // Replace turns any \r\n into \n, so the comparison works with either line ending.
        Assert.Equal(document, output.GetStringXML().Replace("\r\n", "\n"));
        // Parsing the written tag again checks that the values survive, not only the text.
        PlayerLevelStatus first = PlayerLevelStatus.CreateFromTag(written[0]);
        Assert.True(first.Perfection);
        Assert.Equal(1500, first.MaxScoreAchieved);
    }

    [Fact]
    public void LevelStatusWithMissingNumberIsSkipped()
    {
        GameRun.Fresh();
        FPLXML read = new FPLXML("<Levels><Level id=\"a\" stars=\"2\" perfection=\"true\" maxScore=\"10\" /></Levels>");

        // This tag has no maxPins attribute.
        Assert.Null(PlayerLevelStatus.CreateFromTag(read.Children["Levels"].Children["Level"]));
    }
}
