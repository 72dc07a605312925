/*
 * Sets the console to UTF-8, gives Rank its server base, registers both scenes, loads Start, then
 * hands the console to Terminal.
 */
using System;
using System.Text;
using Host;
using MyLife;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Console.InputEncoding = Encoding.UTF8;
        // When the variable is unset, the local default is used.
        Rank.Domain = (Environment.GetEnvironmentVariable("MYLIFE_RANK_URL") ?? "http://127.0.0.1:5123").TrimEnd('/');
        SceneManager.RegisterScene("Start", StartScene.Build);
        SceneManager.RegisterScene("Game", GameScene.Build);
        SceneManager.LoadScene("Start");
        Terminal.Run(Console.In, Console.Out);
    }
}
