// The start: what Unity's player would do. It points the engine stand-in at src/Assets, registers the scenes,
// starts the server stand-in, loads the first scene ("Login"), runs the frame loop and takes typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start();
        var shell = new Shell(Console.Out);
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!shell.Run(line)) break;
        }
        return 0;
    }
}
