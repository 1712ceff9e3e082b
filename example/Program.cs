/*
 * Replays input lines against a Scene, one frame count and then comma-separated inputs per line,
 * and prints the player's position, movement state, height scale, yaw and camera pitch after each
 * line.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Program
{
    // Reads lines of "FRAMES, INPUT, ..." and prints the player after each.
    public static void Main()
    {
        // Makes parsing and printing use '.' as the decimal point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = new Scene();
        Console.WriteLine($"cursor {Cursor.lockState}");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split(',');
            scene.Run(int.Parse(parts[0]), parts[1..]);
            Vector3 position = scene.player.position;
            Console.WriteLine($"position {position.x:F2} {position.y:F2} {position.z:F2} {scene.move.state}"
                + $" scale {scene.player.localScale.y} turn {scene.player.localRotation.eulerAngles.y:F1}"
                + $" pitch {scene.camera.localRotation.eulerAngles.x:F1}");
        }
    }
}
