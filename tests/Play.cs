using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the example's scenes, as a player would; a test fails too when the game's
/// code raised an error on the way.
/// </summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        Host.Reset();
        ItemValue.isBott = ItemValue.isbullet = ItemValue.isstar = ItemValue.ismagnet = false;
        Scenes.Install();
    }

    public void Dispose()
    {
        Assert.DoesNotContain(Host.output, l => l.StartsWith("error"));
    }

    protected static T Find<T>() where T : Component
    {
        return Host.sceneObjects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    protected static GameObject Obj(string name)
    {
        return Host.Find(name);
    }

    protected static string Text(string name)
    {
        return Obj(name).GetComponent<Text>().text;
    }

    protected static bool Shown(string name)
    {
        return Obj(name).activeInHierarchy;
    }

    // Puts the player, and the camera with it, at x on the ground.
    protected static void Near(float x)
    {
        PlayerControl.Instance.transform.position = new Vector3(x, 0);
        CameraControl.Instance.transform.position = new Vector3(Mathf.Clamp(x, 0, 40), 1, -10);
        Camera.main.transform.position = CameraControl.Instance.transform.position;
        Host.Frames(2);
    }

    protected static void ToMenu()
    {
        Host.Load("splpage");
        Host.Seconds(0.2f);
        Assert.Equal("Menu", Host.sceneName);
    }

    protected static void ToLevel(int level = 0)
    {
        ToMenu();
        Find<PopUpSelectLevel>().ClickLevel(level);
        Find<PopUpSelectLevel>().ClickPlay();
        Host.Seconds(1.1f);
        Assert.Equal("Play " + level, Host.sceneName);
    }
}
