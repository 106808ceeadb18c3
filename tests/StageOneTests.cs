/*
 * Plays stage 1 from the title through Play and checks each mechanic by its printed screen. The
 * hero line gives stage, area, tile and facing. Lines of the form "=N#M word" show an event's
 * state, and SE/BGM lines show sounds in the order they played. Some tests step EngineLoop one
 * frame at a time to watch text being typed. Others change MainEventData rows through
 * mainEventDataManager after boot, to reach cases the stage data alone does not reach.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// 1面：開始・歩行・イベント・メッセージ・ヒント・一人称視点・セーブ・選択肢・エリア移動・アイテムバー・クリア
/// </summary>
public class StageOneTests
{
    [Fact]
    public void StageStartsOnItsStartTileAndOpensWithAColouredMessageThenTheTutorial()
    {
        using (Play play = new Play())
        {
            // Stage 1 starts on tile (2,5) facing down, with its own BGM.
            string start = play.Do("tap startBtn;tap stage1");
            Assert.Contains("BGM start: mybgm1", start);
            Assert.Contains("stage 1 area 1  hero (2,5) facing down", start);
            // The first message has no colour suffix, and the next two show their colour as RGB.
            // Only after the third messageNext does the tutorial replace the message box.
            Assert.Contains("text mesText: ここはどこだろう……森の中の小屋？\n", play.Screen);
            Assert.Contains("text mesText: ふふふ、ここから出られるかな？  (colour 204,0,0)", play.Do("tap messageNext"));
            Assert.Contains("text mesText: TIPS画面下のパッドで歩き、調べるボタンで調べよう。  (colour 0,230,255)", play.Do("tap messageNext"));
            Assert.Contains("tutorial: tutoAction1", play.Do("tap messageNext"));
            Assert.DoesNotContain("mesText", play.Screen);
        }
    }

    [Fact]
    public void TextIsTypedALetterEveryTwoFramesAndATapWaitsUntilItIsOut()
    {
        using (Play play = new Play())
        {
            play.Do("tap startBtn;tap stage1");
            play.player.tap("messageNext");
            // The first frame after the tap still shows the old line, and the second frame shows
            // the first letter of the next one.
            EngineLoop.step();
            Assert.Contains("text mesText: ここはどこだろう……森の中の小屋？", play.Screen);
            EngineLoop.step();
            Assert.Contains("text mesText: ふ  (colour 204,0,0)", play.Screen);
            // A tap while text is still typing is ignored. The next two frames add just one
            // letter, going from ふ to ふふ.
            play.player.tap("messageNext");
            EngineLoop.step();
            Assert.Contains("text mesText: ふ  (", play.Screen);
            EngineLoop.step();
            Assert.Contains("text mesText: ふふ  (", play.Screen);
            // look lets frames run on, so the whole line is out by the time it prints.
            Assert.Contains("text mesText: ふふふ、ここから出られるかな？  (", play.Do("look"));
            play.Do("tap messageNext;tap messageNext;left;down;tap checkBtn");
            play.player.tap("saveYesBtn");
            // The second Yes lands while the completion text is still typing, so the save dialog
            // stays open instead of going back to the title.
            play.player.tap("saveYesBtn");
            string typing = play.Do("look");
            Assert.Contains("scenes: GameScene, SaveScene", typing);
            Assert.Contains("text saveText: セーブ完了しました。タイトル画面に戻りますか？", typing);
        }
    }

    [Fact]
    public void WallsAndAreaEdgesStopTheHeroAndTheDragPadWalksToo()
    {
        using (Play play = new Play())
        {
            // The second right is blocked, so the hero stops at (3,5) but still turns to face
            // right.
            play.Do(Play.STAGE1 + ";right;right");
            Assert.Contains("hero (3,5) facing right", play.Screen);
            play.Do("down;down");
            Assert.Contains("hero (3,6) facing down", play.Screen);
            // A drag moves one tile along its larger axis. (0,90) goes up from (3,6) to (3,5), and
            // in (-80,10) the size 80 beats 10, so the hero goes left to (2,5).
            Assert.Contains("hero (3,5) facing up", play.Do("drag 0 90"));
            Assert.Contains("hero (2,5) facing left", play.Do("drag -80 10"));
        }
    }

    [Fact]
    public void TheTreeDropsANutThenActsTalksAndWaitsOnTheNextLook()
    {
        using (Play play = new Play())
        {
            string nut = play.Do(Play.STAGE1 + ";up;left;up;tap checkBtn");
            // The BGM stops before the drop sound and the item sound, and the nut becomes item1.
            Assert.Contains("BGM stop: mybgm1\nSE: e_se1 volume 1\nSE: menu3", nut);
            Assert.Contains("items: item1[木の実]", nut);
            Assert.DoesNotContain("tutorial:", play.Screen);
            play.Do("up;up;right;up");
            Assert.Contains("check button: shown", play.Screen);
            // Looking at the tree again gives its next row, a message, and closing that message
            // moves event 2 to #2.
            Assert.Contains("text mesText: もう何も落ちてこないようだ。", play.Do("tap checkBtn"));
            play.Do("tap messageNext");
            Assert.Contains("=2#2 examine", play.Screen);
        }
    }

    [Fact]
    public void TheDoorOpensOnlyWithTheKeySelectedAndOpensTheExit()
    {
        using (Play play = new Play())
        {
            play.Do(Play.TO_DOOR);
            // Without the key selected, the door tile offers no check button.
            Assert.Contains("hero (3,2) facing right  check button: -", play.Do("right"));
            play.Do("tap item1;right");
            Assert.Contains("check button: shown", play.Screen);
            string open = play.Do("tap checkBtn");
            Assert.Contains("SE: e_se5", open);
            // Opening the door turns event 4 to floor and event 12 to the exit, and uses up the
            // key.
            Assert.Contains("=4#1 floor", open);
            Assert.Contains("=12#1 exit", open);
            Assert.DoesNotContain("鍵", open);
            Assert.Contains("hero (4,2)", play.Do("right"));
        }
    }

    [Fact]
    public void ADoorThatAsksOnlyToOwnTheItemOpensWithNothingSelected()
    {
        using (Play play = new Play())
        {
            // With id2_no set to 1 on this row, the same door opens while the key is only held,
            // not selected.
            MyAppCommon.m_instance.mainEventDataManager.getDataId(1, 4, 0).id2_no = 1;
            play.Do(Play.TO_DOOR);
            Assert.Contains("selected: -", play.Do("right"));
            Assert.Contains("check button: shown", play.Screen);
            string open = play.Do("tap checkBtn");
            Assert.Contains("=4#1 floor", open);
            Assert.DoesNotContain("鍵", open);
        }
    }

    [Fact]
    public void TargetsTakeTheirItemOrSpeakOrRunAnotherEvent()
    {
        using (Play play = new Play())
        {
            play.Do(Play.STAGE1 + ";up;left;up;tap checkBtn;left;tap checkBtn;up;up;right;right;tap item2;right;tap checkBtn;right;right;down;down");
            // The hungry character speaks first and stays at #0 until it is given the nut that is
            // selected.
            Assert.Contains("text mesText: おなかがすいたなあ……  (colour 204,0,0)", play.Do("tap checkBtn"));
            play.Do("tap messageNext;tap messageNext");
            Assert.Contains("=6#0 give", play.Screen);
            Assert.Contains("お礼にこれをあげる", play.Do("tap item1;down;tap checkBtn"));
            Assert.Contains("item5[パン]", play.Do("tap messageNext"));
            // Checking the guard without the bread runs event 11 instead, with its own sound, and
            // event 7 stays at #0.
            string without = play.Do("right;down;down;left;tap checkBtn");
            Assert.Contains("SE: e_se3", without);
            Assert.Contains("=11#1 blocked", without);
            Assert.Contains("=7#0 give", play.Screen);
            // With item5 selected, the guard takes the bread and event 7 becomes floor.
            Assert.Contains("=7#1 floor", play.Do("tap item5;left;tap checkBtn"));
        }
    }

    [Fact]
    public void HintSaveAndChoicesDialogsOpenAndClose()
    {
        using (Play play = new Play())
        {
            // Each dialog must close before the hero can move again, as the hero lines after each
            // close show.
            Assert.Contains("picture hintSprite: hint_parts1", play.Do(Play.STAGE1 + ";left;left;down;tap checkBtn"));
            Assert.Contains("hero (1,5)", play.Do("tap hintCloseBtn;right"));
            Assert.Contains("text choicesText: どちらを選択しますか？", play.Do("right;down;tap checkBtn"));
            Assert.Contains("hero (1,5)", play.Do("tap choice2Btn;left"));
            Assert.Contains("text saveText: セーブしますか？", play.Do("down;tap checkBtn"));
            Assert.Contains("text saveText: タイトル画面に戻りますか？", play.Do("tap saveNoBtn"));
            // Answering No to saving writes no prefs file at all.
            Assert.False(File.Exists(play.prefsFile));
            // The newline after GameScene shows that no dialog scene is left open.
            Assert.Contains("scenes: GameScene\n", play.Do("tap saveNoBtn"));
            // Answering Yes writes the file and then asks about returning to the title in the same
            // dialog.
            Assert.Contains("text saveText: セーブ完了しました。タイトル画面に戻りますか？", play.Do("down;tap checkBtn;tap saveYesBtn"));
            Assert.Contains("stageFlag1", File.ReadAllText(play.prefsFile));
            Assert.Contains("scenes: HomeScene", play.Do("tap saveYesBtn"));
        }
    }

    [Fact]
    public void TheExitFadesToArea2AndTheWayBackLeadsToTheArrivalTile()
    {
        using (Play play = new Play())
        {
            string there = play.Do(Play.TO_AREA2);
            Assert.Contains("SE: e_se6", there);
            // Area 2 begins on (1,13) facing right, after the exit sound e_se6.
            Assert.Contains("stage 1 area 2  hero (1,13) facing right", there);
            string back = play.Do("left");
            // Walking back puts the hero on (6,5) in area 1, and the doors opened there are still
            // floor.
            Assert.Contains("stage 1 area 1  hero (6,5) facing left", back);
            Assert.Contains("=4#1 floor", back);
            Assert.Contains("=7#1 floor", back);
        }
    }

    [Fact]
    public void FirstPersonViewsFiveToSevenSolveOnlyOnTheirPatternAndEightAndNineClose()
    {
        using (Play play = new Play())
        {
            play.Do(Play.TO_AREA2 + ";up;up;up;up;left;up;tap checkBtn");
            // These taps behave like buttons that toggle, with buttons 1, 3 and 5 lit as the
            // answer. Tapping 1 twice turns it off again. Then 2, 1, 3 and 5 light {1,2,3,5},
            // which is still unsolved, and a second tap on 2 leaves {1,3,5}, which solves the
            // puzzle.
            Assert.Contains("picture fp5Btn1: p5_1", play.Do("tap fp5Btn1;tap fp5Btn1"));
            play.Do("tap fp5Btn2;tap fp5Btn1;tap fp5Btn3;tap fp5Btn5");
            Assert.Contains("=16#0 view", play.Screen);
            Assert.Contains("=16#1 examine", play.Do("tap fp5Btn2"));
            // Closing view 6 without tapping leaves it unsolved, and after reopening it, it solves
            // only on the third tap.
            play.Do("right;right;up;tap checkBtn;tap fp6CloseBtn");
            Assert.Contains("=17#0 view", play.Screen);
            play.Do("up;tap checkBtn;tap fp6Btn;tap fp6Btn");
            Assert.Contains("=17#0 view", play.Screen);
            Assert.Contains("=17#1 examine", play.Do("tap fp6Btn"));
            play.Do("right;right;up;tap checkBtn;tap fp7Btn;tap fp7Btn");
            Assert.Contains("=18#0 view", play.Screen);
            string seven = play.Do("tap fp7Btn");
            Assert.Contains("BGM start: phone_vib", seven);
            Assert.Contains("=18#1 examine", seven);
            // Solving view 7 also starts a vibration BGM and moves event 22 to #1.
            Assert.Contains("=22#1 examine", seven);
            Assert.Contains("scenes: GameScene, FirstPersonScene8", play.Do("right;right;up;tap checkBtn"));
            // Each tap on fp9Btn swaps the background picture between parts2 and parts1.
            Assert.Contains("picture fp9Back: person9_parts2", play.Do("tap fp8CloseBtn;right;tap checkBtn;tap fp9Btn"));
            Assert.Contains("picture fp9Back: person9_parts1", play.Do("tap fp9Btn"));
            Assert.Contains("check button: shown", play.Do("tap fp9CloseBtn;right"));
        }
    }

    [Fact]
    public void ATileOfStatusZeroChecksItselfWhenSteppedOn()
    {
        using (Play play = new Play())
        {
            // Stepping onto this tile runs its check without any button and plays e_se7.
            string step = play.Do(Play.TO_AREA2 + ";up;up;up;right;right");
            Assert.Contains("SE: e_se7", step);
            Assert.Contains("text mesText: カチッ……何かを踏んだようだ。", step);
            // Stepping off and back on does not trigger the tile again.
            Assert.DoesNotContain("e_se7", play.Do("tap messageNext;left;right"));
        }
    }

    [Fact]
    public void TheItemBarPagesByFiveAndSelectsAndUnselects()
    {
        using (Play play = new Play())
        {
            string six = play.Do(Play.STAGE1 + ";up;left;up;tap checkBtn;left;tap checkBtn");
            // The bar shows five items per page and adds > when more follow. With six items, the
            // sixth shows as item1 on page 2 next to <.
            Assert.Contains("items: item1[木の実] item2[鍵] item3[メモ] item4[石] item5[紐] >", six);
            Assert.Contains("items: < item1[ボタン]  selected: -", play.Do("tap r_arrow"));
            // The selected item is marked with * and named after "selected:". A second tap on it
            // clears the selection.
            Assert.Contains("item2[*鍵] item3[メモ] item4[石] item5[紐] >  selected: 鍵", play.Do("tap l_arrow;tap item2"));
            Assert.Contains("item2[鍵] item3[メモ] item4[石] item5[紐] >  selected: -", play.Do("tap item2"));
            MyAppCommon.m_instance.mainEventDataManager.getDataId(1, 4, 0).id2_no = 1;
            play.Do("tap r_arrow;up;up;right;right;right;tap checkBtn");
            // The key is used up from page 2 without being selected. The five items left fit on
            // one page, so no arrows are shown and the nothing-selected state remains.
            Assert.Contains("items: item1[木の実] item2[メモ] item3[石] item4[紐] item5[ボタン]  selected: -", play.Screen);
        }
        using (Play play = new Play())
        {
            //出荷データでは６個持ったままクリアできないので、木の最後の行でクリアにする
            MainEventData tree = MyAppCommon.m_instance.mainEventDataManager.getDataId(1, 2, 5);
            // These two fields make this row clear the stage and make stage 2 appear.
            tree.clearEventFlag = true;
            tree.nextAppearStageNo = 2;
            play.Do(Play.STAGE1 + ";up;left;up;tap checkBtn;left;tap checkBtn;tap r_arrow;up;up;right;up;tap checkBtn;tap messageNext");
            Assert.Contains("stage 2 area 1", play.Screen);
            // Items do not carry over to the next stage, so stage 2 opens with an empty bar.
            Assert.Contains("items:   selected: -", play.Screen);
            play.Do("tap messageNext;tap messageNext;down;down;tap checkBtn");
            Assert.Contains("items: item1[小さな鍵]  selected: -", play.Screen);
        }
    }

    [Fact]
    public void BackToStageSelectOnlyWhileNothingElseGoesOn()
    {
        using (Play play = new Play())
        {
            // While a message is open, the home button does nothing, and the scene list is
            // unchanged.
            Assert.Contains("scenes: GameScene, MessageScene", play.Do("tap startBtn;tap stage1;tap homeReturnBtn"));
            string back = play.Do("tap messageNext;tap messageNext;tap messageNext;tap homeReturnBtn");
            // Once the messages are closed, the same button plays the cursor sound and returns to
            // stage select.
            Assert.Contains("SE: menu2", back);
            Assert.Contains("scenes: SelectStageScene", back);
        }
    }

    [Fact]
    public void ClearingStage1SavesItsFlagsAndStartsStage2()
    {
        using (Play play = new Play())
        {
            string clear = play.Do(Play.TO_STAGE2);
            // Clearing plays e_se8 and starts stage 2 on (1,2) facing right.
            Assert.Contains("SE: e_se8", clear);
            Assert.Contains("stage 2 area 1  hero (1,2) facing right", clear);
            string saved = File.ReadAllText(play.prefsFile);
            Assert.Contains("stageFlag1\\u0022:2", saved);
            Assert.Contains("stageFlag2\\u0022:1", saved);
        }
    }
}
