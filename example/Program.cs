using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the host's part. Builds the scene, runs its frames, reads one typed command a
/// line and prints the text screen after the opening and after each command. An argument names
/// the prefs file, which keeps the volume and the records between runs.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scene scene = Scene.Build(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "prefs.txt"));
        Engine.Load();
        Engine.Run(2f);
        scene.Print(Console.Out);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string refusal = scene.Command(line);
            if (refusal != null)
            {
                Console.WriteLine(refusal);
            }
            scene.Print(Console.Out);
        }
        if (Engine.HasQuit)
        {
            Console.WriteLine("The game has quit.");
        }
    }
}
