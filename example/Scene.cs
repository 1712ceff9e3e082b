// Does the engine's part: lays out the scene, wires the scripts, calls Start once and Update each frame.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Scene
{
    /// <summary>
    /// Starts at y 1 because the floor's top is at 0 and the controller's half height is 2 / 2 ×
    /// scale 1, so the player stands on the floor.
    /// </summary>
    public Transform player = new Transform { localPosition = new Vector3(0f, 1f, 0f) };
    public Transform camera;
    public Move move;
    public MouseCamera mouseCamera;

    public Scene()
    {
        Transform floor = new Transform { localPosition = new Vector3(0f, -0.5f, 0f), localScale = new Vector3(20f, 1f, 20f) };
        // Layer 8 matches groundMask 1 << 8, so ground checks see the floor: a 20 by 20 box
        // spanning -10 to 10 in x and z, with its top at 0.
        Physics.colliders = new List<BoxCollider> { new BoxCollider { transform = floor, layer = 8 } };
        // Input and Physics are static, so each new Scene resets them.
        Input.held = new HashSet<string>();

        move = new Move
        {
            transform = player,
            controller = new CharacterController { transform = player },
            groundCheck = new Transform { parent = player, localPosition = new Vector3(0f, -1f, 0f) },
            groundMask = 1 << 8
        };
        camera = new Transform { parent = player, localPosition = new Vector3(0f, 0.6f, 0f) };
        mouseCamera = new MouseCamera { transform = camera, playerBody = player };
        Call(move, "Start");
        Call(mouseCamera, "Start");
    }

    // Each input is a button held for these frames (Jump, Sprint, Crouch) or AXIS=VALUE.
    public void Run(int frames, params string[] inputs)
    {
        // Buttons that are not listed are released for this run, and axes that are not listed read
        // 0.
        HashSet<string> held = new HashSet<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        foreach (string input in inputs)
        {
            string[] parts = input.Trim().Split('=');
            if (parts.Length == 2)
            {
                axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            }
            else
            {
                held.Add(parts[0]);
            }
        }
        Input.axes = axes;
        // Fixed 0.02 s steps, so 50 frames are one second.
        Time.deltaTime = 0.02f;
        for (int frame = 0; frame < frames; frame++)
        {
            // On a run's first frame, heldBefore is the previous run's set, so a newly listed
            // button is down for that frame only.
            Input.heldBefore = Input.held;
            Input.held = held;
            Call(move, "Update");
            Call(mouseCamera, "Update");
        }
    }

    private static void Call(MonoBehaviour script, string method)
    {
        // Finds only non-public instance methods, so the scripts' Start and Update must be
        // declared that way.
        script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, null);
    }
}
