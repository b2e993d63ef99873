using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine with the start's scenes, and drives it as the start does.</summary>
public abstract class SceneTest
{
    protected const float Frame = 1f / 60;

    protected SceneTest()
    {
        Host.Reset();
        Host.Log = TextWriter.Null;
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Run(Frame);
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / Frame); i++) Host.Frame(Frame);
    }

    protected static void RunUntil(System.Func<bool> done, float limit = 5)
    {
        for (float t = 0; t < limit && !done(); t += Frame) Host.Frame(Frame);
    }

    protected static void Hold(float seconds)
    {
        Host.Press();
        Run(seconds);
        Host.Release();
        Run(Frame);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) => Host.Objects.First(g => g.name == name);

    /// <summary>What the screen shows under that name, as the start prints it.</summary>
    protected static string Screen(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
}
