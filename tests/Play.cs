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
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    public readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    public Player player = new Player();

    public Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
        Console.SetOut(output);
        player.boot();
    }

    /// <summary>
    /// コマンドを順に実行して、その間の出力を返す
    /// </summary>
    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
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
        File.Delete(prefsFile);
    }
}
