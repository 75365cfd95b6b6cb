// Stands in for the Unity player, which cannot be had here: it makes the "Canvas" object with the
// game's execE on it, calls Start, then feeds standard input one character a frame to Update, and
// after each Return runs one more frame, draws (OnGUI) and prints the screen's text.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
    static void Main()
    {
        Play(Console.In, Console.Out);
    }

    public static void Play(TextReader input, TextWriter output)
    {
        GameObject.all.Clear();
        Application.quitting = false;
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        execE game = canvas.AddComponent<execE>();

        Call(game, "Start");
        Draw(game, output);
        int key;
        while (!Application.quitting && (key = input.Read()) != -1)
        {
            // A terminal sends the Return key as '\r'; Unity reports it as '\n'.
            if (key == '\r')
                key = '\n';
            Frame(game, ((char)key).ToString());
            if (key == '\n')
            {
                Frame(game, string.Empty);
                Draw(game, output);
            }
        }
    }

    static void Frame(MonoBehaviour script, string keys)
    {
        Input.inputString = keys;
        Call(script, "Update");
    }

    static void Draw(MonoBehaviour script, TextWriter output)
    {
        Call(script, "OnGUI");
        output.WriteLine(GUI.shown);
    }

    // Unity finds a script's callbacks by name, private ones included, and logs what they throw.
    static void Call(MonoBehaviour script, string callback)
    {
        try
        {
            script.GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
    }
}
