// The start: what Unity's player would do. It points the engine stand-in at src/Assets, registers the scenes,
// starts the server stand-in, loads the first scene ("Login"), runs the frame loop and takes typed commands.
// `--server`: the server stand-in alone (until "quit"); `--no-server`: a start that uses the server already running, so
// that two starts can meet on one server.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (Array.IndexOf(args, "--server") >= 0)
        {
            Host.StartServer();
            Console.WriteLine("server stand-in running on 127.0.0.1 (quit to stop)");
            string command;
            while ((command = Console.ReadLine()) != null)
            {
                if (command.Trim() == "quit") return 0;
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
        Host.Start(Array.IndexOf(args, "--no-server") < 0);
        var shell = new Shell(Console.Out);
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!shell.Run(line)) break;
        }
        // The player closes the game: OnApplicationQuit, as Unity's player calls it (the client leaves its match or
        // battle), and the game's own threads (the UDP client's) end with the process.
        if (!Application.QuitRequested) Application.Quit();
        Environment.Exit(0);
        return 0;
    }
}
