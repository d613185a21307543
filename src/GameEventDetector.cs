using System;
using UnityEngine;

/// <summary>Reports game events: logs each one and passes it to whoever listens.</summary>
public class GameEventDetector
{
    private static GameEventDetector instance;
    public static GameEventDetector Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameEventDetector();
            }
            return instance;
        }
    }

    public event Action<GameEventType> on_event;

    public void OnEventInvoke(GameEventType type)
    {
        Debug.Log("Game event: " + type);
        if (on_event != null)
        {
            on_event(type);
        }
    }
}
