/*
 * Exposes the SpecialEventManager on the parent object, looked up again on each read.
 */
using UnityEngine;

public class SpecialEventCreater : MonoBehaviour
{
    public SpecialEventManager eventManager => this.gameObject.transform.parent.GetComponent<SpecialEventManager>();
    
}
