/*
 * Checks the title, help, info and stage-select menus, and that save flags carry over to a new
 * run. Each test reads the console lines printed by the player and stubs: BGM and SE lines with
 * their volume, AD and URL lines, the scene list and the tappable names.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// タイトル・操作説明・情報・ステージ選択・セーブデータ・サウンド
/// </summary>
public class MenuTests
{
    [Fact]
    public void TitleStartsItsMusicAndAdAndHidesTheLoadButton()
    {
        using (Play play = new Play())
        {
            // booted holds only what boot printed, before any command has run.
            Assert.Contains("BGM start: mybgm3 volume 1", play.booted);
            Assert.Contains("AD: interstitial shown", play.booted);
            // With a fresh prefs file there is no save, so the tap list ends without loadBtn and
            // tapping it finds nothing.
            Assert.EndsWith("tap: startBtn helpBtn infoBtn answerBtn", play.Screen);
            Assert.Contains("nothing to tap called loadBtn", play.Do("tap loadBtn"));
            Assert.Contains("scene AnswerScene: not in this build, loaded empty", play.Do("tap answerBtn"));
        }
    }

    [Fact]
    public void HelpGoesBackToTheTitleWithTheCursorSoundAndTheSameMusicGoesOn()
    {
        using (Play play = new Play())
        {
            Assert.Contains("scenes: HelpScene", play.Do("tap helpBtn"));
            string back = play.Do("tap backBtn");
            Assert.Contains("SE: menu2 volume 1", back);
            Assert.Contains("scenes: HomeScene", back);
            // Returning to the title keeps the music already playing, so no BGM line is printed.
            Assert.DoesNotContain("BGM", back);
        }
    }

    [Fact]
    public void InfoTurnsSoundOffAndOnAndOpensTheLinks()
    {
        using (Play play = new Play())
        {
            play.Do("tap infoBtn;tap soundBtn");
            // The sound button sets the volume on MyAppCommon's AudioSource. Later SE lines report
            // that volume, so they read 0 until a second tap restores 1.
            Assert.Equal(0f, MyAppCommon.m_instance.GetComponent<AudioSource>().volume);
            Assert.Contains("SE: menu2 volume 0", play.Do("tap backBtn"));
            play.Do("tap infoBtn;tap soundBtn");
            Assert.Equal(1f, MyAppCommon.m_instance.GetComponent<AudioSource>().volume);
            // Each link button prints one URL line, and the test checks all five in a single run.
            string links = play.Do("tap mailBtn;tap reviewBtn;tap blogBtn;tap otherAppBtn1;tap creditBtn1");
            Assert.Contains("URL: mailto:support@gamestudio.example?subject=%E3%81%84%E3%81%A1%E3%81%A2%E3%81%8FAndroid&body=", links);
            Assert.Contains("URL: https://play.google.com/store/apps/developer?id=SampleGameStudio&hl=ja", links);
            Assert.Contains("URL: http://blog.gamestudio.example/blog-entry-75.html", links);
            Assert.Contains("URL: https://play.google.com/store/apps/details?id=com.gamestudio.escapehorrorroom1", links);
            Assert.Contains("URL: http://www.material-site-one.example/sozai1.htm", links);
            Assert.Contains("SE: menu2 volume 1", play.Do("tap backBtn"));
        }
    }

    [Fact]
    public void OnlyAStageThatHasAppearedCanBeChosen()
    {
        using (Play play = new Play())
        {
            string select = play.Do("tap startBtn");
            Assert.Contains("BGM start: wm1", select);
            // On a fresh save, stage 2's flag is 0 and its label shows ？？？, while stage 1 shows
            // its plain name.
            Assert.Contains("stage1[ステージ1] stage2[？？？]", select);
            // onStageBtn returns before playing any sound for a flag of 0, so no SE line appears
            // and the scene does not change.
            string refused = play.Do("tap stage2");
            Assert.DoesNotContain("SE:", refused);
            Assert.Contains("scenes: SelectStageScene", refused);
            string chosen = play.Do("tap stage1");
            Assert.Contains("SE: menu2", chosen);
            Assert.Contains("stage 1 area 1", chosen);
        }
    }

    [Fact]
    public void ClearAndAppearFlagsSurviveARestart()
    {
        using (Play first = new Play())
        {
            first.Do(Play.TO_STAGE2);
            // The second Play reads the file the first one saved. Nested disposal restores the
            // first Play's writer and then the real console. Deleting the already deleted file a
            // second time is harmless, because File.Delete ignores a missing file.
            using (Play second = new Play(prefs: first.prefsFile))
            {
                // After TO_STAGE2, stage 1 reads as cleared, stage 2 as appeared and stage 3 is
                // still hidden.
                Assert.Contains("stage1[ステージ1 クリア] stage2[ステージ2] stage3[？？？]", second.Do("tap startBtn"));
            }
        }
    }
}
