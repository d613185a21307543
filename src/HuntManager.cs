using UnityEngine;
using Keiwando.BigInteger;

/// <summary>
/// Has no fields or methods.
/// </summary>
public class HuntManager : MonoBehaviour {
	
}
