/*
 * Sets UTF-8 output so Japanese text prints, boots the player, then passes each input line to run
 * until input ends or quit is given.
 */
using System;
using System.Text;

/// <summary>
/// 起動：Unity の代わりにシーンを読み込み、標準入力のコマンドをプレイヤーの操作として渡す
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Player player = new Player();
        player.boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!player.run(line))
            {
                break;
            }
        }
    }
}
