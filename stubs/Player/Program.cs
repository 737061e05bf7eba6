// Stand-in host (not the Unity player): parses the options, starts the first scene and runs the
// commands typed on standard input or read from a file.
using System;
using System.IO;
using UnityEngine;

string scene = "rogo", prefs = "player.prefs", file = null;
RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
int width = 400, height = 240;
int? seed = null;
try
{
    for (int i = 0; i < args.Length; i++)
    {
        switch (args[i])
        {
            case "--scene": scene = args[++i]; break;
            case "--platform": platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
            case "--screen":
                string[] wh = args[++i].Split('x');
                width = int.Parse(wh[0]);
                height = int.Parse(wh[1]);
                break;
            case "--prefs": prefs = args[++i]; break;
            case "--seed": seed = int.Parse(args[++i]); break;
            default: file = args[i]; break;
        }
    }
}
catch (Exception)
{
    Console.Error.WriteLine("usage: Player [--scene NAME] [--platform WindowsPlayer|Android|IPhonePlayer] [--screen WxH] [--prefs FILE] [--seed N] [FILE]");
    return 2;
}
Host.Start(scene, platform, width, height, prefs, seed);
using (TextReader input = file == null ? Console.In : new StreamReader(file))
{
    string line;
    while ((line = input.ReadLine()) != null) Host.Run(line);
}
return 0;
