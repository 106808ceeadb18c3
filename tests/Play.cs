/*
 * Runs the game in-process for tests. Each Play points the player prefs at its own temporary file
 * through UNITY_PLAYERPREFS, redirects Console.Out into a StringWriter and boots the player, then
 * runs commands and returns what they printed. Dispose must be called to restore the console and
 * remove the file. Parallel tests are turned off because the console, the environment variable and
 * MyAppCommon.m_instance are shared across the whole process.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 起動側（example/）と同じようにタイトルから遊ぶ。セーブデータはテストごとの一時ファイル
/// </summary>
public class Play : IDisposable
{
    /// <summary>
    /// The console that was current at construction, which Dispose puts back; for a nested Play
    /// this is the outer Play's writer.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A new GUID per instance keeps each test's save apart from every other's.
    /// </summary>
    public string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    public Player player = new Player();

    /// <summary>
    /// タイトルから1面を始めて、最初のメッセージを閉じるまで
    /// </summary>
    public const string STAGE1 = "tap startBtn;tap stage1;tap messageNext;tap messageNext;tap messageNext";
    /// <summary>
    /// 1面：宝箱で鍵を取って、扉の手前まで
    /// </summary>
    public const string TO_DOOR = STAGE1 + ";left;up;left;tap checkBtn;right;up;up;right";
    /// <summary>
    /// 1面：宝箱と木でアイテム６個、鍵で扉、リスに木の実、番人にパン、出口からエリア２へ
    /// </summary>
    public const string TO_AREA2 = STAGE1 + ";up;left;up;tap checkBtn;left;tap checkBtn;up;up;right;right;tap item2;right;tap checkBtn"
        + ";right;right;down;tap item1;down;tap checkBtn;tap messageNext;right;down;down;tap item5;left;tap checkBtn;up;up;up;up;up;left";
    /// <summary>
    /// エリア２：一人称視点５・６・７を解いて、扉からクリアして２面へ
    /// </summary>
    public const string TO_STAGE2 = TO_AREA2 + ";up;up;up;up;left;up;tap checkBtn;tap fp5Btn1;tap fp5Btn3;tap fp5Btn5;right;right;up;tap checkBtn"
        + ";tap fp6Btn;tap fp6Btn;tap fp6Btn;right;right;up;tap checkBtn;tap fp7Btn;tap fp7Btn;tap fp7Btn;down;down;right;right;right;down;tap checkBtn";
    public string booted;

    /// <summary>
    /// saveData があればそのセーブデータ（EventSaveData の JSON）から始める
    /// </summary>
    public Play(string saveData = null, string prefs = null)
    {
        // Passing prefs lets a new Play start from a file another Play has left behind.
        prefsFile = prefs ?? prefsFile;
        if (saveData != null)
        {
            File.WriteAllText(prefsFile, System.Text.Json.JsonSerializer.Serialize(new { eventSaveData = saveData }));
        }
        // This must be set before boot so the player reads and writes this file.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
        Console.SetOut(output);
        player.boot();
        booted = output.ToString();
    }

    /// <summary>
    /// コマンドを順に実行して、その間の出力を返す
    /// </summary>
    public string Do(params string[] commands)
    {
        // Clearing first makes the result hold only this call's output.
        output.GetStringBuilder().Clear();
        // Each argument is split on ';', so one joined string and separate arguments run the same
        // commands in the same order.
        foreach (string c in commands.SelectMany(c => c.Split(';')))
        {
            player.run(c);
        }
        return output.ToString();
    }

    /// <summary>
    /// 最後の画面
    /// </summary>
    public string Screen
    {
        get { return player.screen(); }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Only the prefs file is deleted. Any change a test made to MyAppCommon.m_instance data is
        // left as it is.
        File.Delete(prefsFile);
    }
}
