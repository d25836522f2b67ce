// The start: loads the loading scene as a phone would, waits for the game scene, then reads one
// command a line until quit, the end of input or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Shell.Show();
        for (int i = 0; i < 600 && !GameplayManager.Instance; i++)
        {
            Host.Frame();
        }

        Host.Frame();
        Shell.Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Shell.Execute(line))
            {
                break;
            }
        }
    }
}
