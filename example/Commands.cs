/*
 * Reads one typed line, splits it on spaces and acts on its first word. step runs that many engine
 * frames. press, release and value drive a named action of the scene's PlayerInput. click calls a
 * public method on a component found by its type name, and show prints every object with its tag
 * and position. Any exception from a bad line is caught in Run and printed, so the read loop goes
 * on.
 */
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands: step N, press ACTION, release ACTION, value ACTION X Y, click
/// Component.Method and show.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try {
            switch (words[0]) {
                case "step":
                    // The count is read once and counted down, so "step 3" runs three frames and
                    // "step 0" or a negative count runs none.
                    for (int i = int.Parse(words[1]); i > 0; i--) Engine.RunFrame();
                    break;
                case "press":
                    FindAction(words[1]).Press();
                    break;
                case "release":
                    FindAction(words[1]).Release();
                    break;
                case "value":
                    // InvariantCulture makes "0.5" parse as a half under any machine locale; the
                    // vector is only stored, so no callback is raised until a script reads it.
                    FindAction(words[1]).SetValue(new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        } catch (Exception e) {
            Console.WriteLine(e.Message);
        }
    }

    private static InputAction FindAction(string name) {
        // In a scene without a player, such as MainMenu, this throws and Run prints the message;
        // an unknown action name throws from the asset's indexer the same way.
        PlayerInput playerInput = UnityEngine.Object.FindObjectOfType<PlayerInput>() ?? throw new InvalidOperationException("No player in this scene.");
        return playerInput.actions[name];
    }

    /// <summary>
    /// Calls a public method of an active component, as a UI button's click would.
    /// </summary>
    private static void Click(string target) {
        string[] parts = target.Split('.');
        MonoBehaviour component = Array.Find(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(), b => b.GetType().Name == parts[0]);
        // The first part names the type and the last names the method, so "Barrel.Interact" calls
        // Interact on the first Barrel found; a target with no dot uses the same word for both.
        MethodInfo method = component?.GetType().GetMethod(parts[^1], BindingFlags.Instance | BindingFlags.Public);
        if (method == null) {
            Console.WriteLine("Nothing to click: " + target);
            return;
        }
        method.Invoke(component, null);
    }

    private static void Show() {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>()) {
            GameObject shown = transform.gameObject;
            string line = $"  {shown.name} [{shown.tag}] {transform.position}";
            if (shown.GetComponent<Rigidbody>() is Rigidbody body) line += " velocity " + body.velocity;
            if (shown.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) line += $" text \"{text.text}\"";
            if (shown.GetComponent<Slider>() is Slider slider) line += " value " + slider.value.ToString("F2", CultureInfo.InvariantCulture);
            Console.WriteLine(line);
        }
    }
}
