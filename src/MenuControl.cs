/*
 * Receives Unity's mouse-release callback and returns at once with no effect.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour
{
    public void OnMouseUp()
    {
        return;
    }
}
