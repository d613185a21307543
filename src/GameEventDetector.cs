/*
 * Logs every reported game event to the Unity console through one lazily created instance.
 */
using UnityEngine;

/// <summary>Reports game events: logs each one.</summary>
public class GameEventDetector
{
    private static GameEventDetector instance;
    public static GameEventDetector Instance
    {
        get
        {
            // Created on first access and reused after that.
            if (instance == null)
            {
                instance = new GameEventDetector();
            }
            return instance;
        }
    }

    public void OnEventInvoke(GameEventType type)
    {
        Debug.Log("Game event: " + type);
    }
}
