using System;
using UnityEngine;

/// <summary>
/// 启动：注册两个场景，用控制台播放器从第一个参数给的场景开始（默认 00-Menu）
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        new ConsolePlayer(Console.Out).Run(Console.In, args.Length > 0 ? args[0] : "00-Menu");
    }
}
