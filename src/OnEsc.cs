using UnityEngine.Events;

/// <summary>What one press of the back key does.</summary>
public class OnEsc : UnityEvent
{
}
