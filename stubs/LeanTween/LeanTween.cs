// Stand-in for LeanTween: value tweens that run over the frames and call back with each value.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject gameObject;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal float from;
    internal float to;
    internal float time;
    internal float passed;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    static LeanTween()
    {
        Host.OnReset(Reset);
    }

    internal static void Reset()
    {
        tweens.Clear();
        runner = null;
    }

    /// <summary>
    /// Calls onUpdate each frame with a value going linearly from `from` to `to` over `time`
    /// seconds (scaled time), ending exactly on `to`, then the completion.
    /// </summary>
    public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
    {
        if (runner == null)
        {
            GameObject runnerObject = new GameObject("LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(runnerObject);
            runner = runnerObject.AddComponent<LeanTweenRunner>();
        }
        LTDescr d = new LTDescr();
        d.gameObject = gameObject;
        d.onUpdate = onUpdate;
        d.from = from;
        d.to = to;
        d.time = time;
        tweens.Add(d);
        return d;
    }

    internal static void Step()
    {
        // A copy, as callbacks may start new tweens.
        foreach (LTDescr d in tweens.ToArray())
        {
            // A tween whose object was destroyed is dropped without further calls.
            if (d.gameObject == null)
            {
                tweens.Remove(d);
                continue;
            }
            d.passed += Time.deltaTime;
            if (d.passed >= d.time)
            {
                tweens.Remove(d);
                d.onUpdate(d.to);
                if (d.onComplete != null)
                {
                    d.onComplete();
                }
            }
            else
            {
                d.onUpdate(d.from + (d.to - d.from) * (d.passed / d.time));
            }
        }
    }
}

internal class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Step();
    }
}
