using UnityEngine;

/// <summary>Parent of the special event creators.</summary>
public class SpecialEventManager : MonoBehaviour
{
}
