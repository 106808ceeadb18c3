/*
 * Plays later stages by seeding a Play with save JSON, driving it with semicolon-separated
 * commands and checking the printed screen and the saved prefs file. The three scenarios are stage
 * 2's item tutorial leading to stage 12, stage 12's switch order, and the item watch view freezing
 * the hero.
 */
using System.IO;
using Xunit;

/// <summary>
/// 2面（アイテムのチュートリアルと次のステージの選択）・12面（スイッチの順番）・アイテム参照画面
/// </summary>
public class LaterStageTests
{
    [Fact]
    public void Stage2TeachesTheItemBarAndItsNextStageChoiceLeadsToStage12WhichStaysCleared()
    {
        // Stage 1 is cleared (flag 2), stage 2 has appeared (flag 1) and stage 12 is cleared, so
        // only the stage 2 and stage 12 buttons can be tapped from the select screen.
        using (Play play = new Play("{\"stageFlag1\":2,\"stageFlag2\":1,\"stageFlag12\":2}"))
        {
            Assert.Contains("tutorial: tutoAction1", play.Do("tap startBtn;tap stage2;tap messageNext;tap messageNext"));
            Assert.Contains("tutorial: tutoAction3", play.Do("down;down;tap checkBtn"));
            Assert.Contains("tutorial: tutoAction4", play.Do("tap item1"));
            string next = play.Do("up;right;right;tap checkBtn");
            Assert.Contains("stage 12 area 6  hero (3,4) facing up", next);
            Assert.DoesNotContain("tutorial:", play.Screen);
            string saved = File.ReadAllText(play.prefsFile);
            Assert.Contains("stageFlag2\\u0022:2", saved);
            Assert.Contains("stageFlag3\\u0022:0", saved);
            Assert.Contains("stageFlag12\\u0022:2", saved);
        }
    }

    [Fact]
    public void Stage12OpensEvent220OnlyAfterTheSwitchesInTheOrder12345()
    {
        using (Play play = new Play("{\"stageFlag12\":1}"))
        {
            // Five switch presses in a wrong order leave event 220 at #0, and its door sound
            // e_se10 never plays.
            string wrong = play.Do("tap startBtn;tap stage12;up;tap checkBtn;left;up;up;left;up;tap checkBtn;right;right;up;tap checkBtn;right;right;up;tap checkBtn;left;left;left;left;down;tap checkBtn");
            Assert.Contains("=220#0 examine", wrong);
            Assert.DoesNotContain("e_se10", wrong);
            string right = play.Do("right;right;down;tap checkBtn");
            Assert.Contains("SE: e_se9 volume 1\nSE: e_se10 volume 1", right);
            Assert.Contains("text mesText: どこかで扉の開く音がした……", right);
            Assert.Contains("=220#2 examine", play.Do("tap messageNext"));
        }
    }

    [Fact]
    public void TheItemWatchViewHoldsTheHeroUntilClosed()
    {
        using (Play play = new Play())
        {
            // The item watch scene is loaded straight by command over the game, and the right step
            // that follows must not move the hero from (1,4).
            play.Do(Play.STAGE1 + ";left;up;left;tap checkBtn;load ItemWatchScene;right");
            Assert.Contains("scenes: GameScene, ItemWatchScene", play.Screen);
            Assert.Contains("hero (1,4) facing left", play.Screen);
            Assert.Contains("selected: 鍵", play.Do("tap itemSprite;tap item1"));
            Assert.Contains("hero (2,4) facing right", play.Do("tap itemWatchCloseBtn;right"));
        }
    }
}
