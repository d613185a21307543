using UnityEngine;

/// <summary>Developer cheat panel; Send_Item's "cheat" code shows its object.</summary>
public class Cheat : MonoBehaviour
{
}
