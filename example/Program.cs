// The start: plays Unity's part for the scripts. It builds the example level, prints where each object
// lies as look angles from the start, then runs one line of standard input a frame (see README.md).
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Level level = new Level();
        foreach (Component target in new Component[] { level.brush.transform, level.greenPickup.transform, level.bluePickup.transform,
            level.redUpgrade.transform, level.redSource, level.wall, level.portalFrame, level.portal, level.finitePaintTrigger })
            Console.WriteLine($"{target.name}: {level.Look(target)} at {target.transform.position}");
        Console.WriteLine(level.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                level.Play(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Not understood: " + line);
                continue;
            }
            Console.WriteLine(level.Status());
        }
    }
}
