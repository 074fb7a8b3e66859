using System;
using UnityEngine;

/// <summary>
/// A timer on a GameObject. It counts in Update, so only while its object is active, and it
/// ignores the game's pause. An unnamed timer removes itself when it ends.
/// </summary>
public class TimeReckon : MonoBehaviour
{
    public string reckonName = string.Empty;
    /// <summary>
    /// Ticks so far, counted before each tick's callback.
    /// </summary>
    public int countIndex;
    private int count;
    private float interval;
    private float timer;
    private bool isRunning;
    private Action onTick;
    private Action onEnd;

    public void StartTimerForSecond(float _seconds, Action _onEnd)
    {
        StartTimerForPreMoment(1, _seconds, null, _onEnd);
    }

    public void StartTimerForPreMoment(int _count, float _interval, Action _onTick, Action _onEnd)
    {
        count = _count;
        interval = _interval;
        onTick = _onTick;
        onEnd = _onEnd;
        countIndex = 0;
        timer = 0;
        isRunning = true;
    }

    private void Update()
    {
        if (!isRunning)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer < interval)
        {
            return;
        }
        timer -= interval;
        countIndex++;
        if (onTick != null)
        {
            onTick();
        }
        if (countIndex < count)
        {
            return;
        }
        isRunning = false;
        if (reckonName == string.Empty)
        {
            Destroy(this);
        }
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
