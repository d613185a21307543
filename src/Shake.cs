/*
 * Jitters a transform around the local position captured on enable. Each frame while shake is
 * above zero, it adds a random offset within shakeAmount and lowers shake by deltaTime times
 * decreaseFactor. It then restores the position, and endless mode never counts down.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{

    public Transform camTransform;
    public bool endless;

    public float shake;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if(!endless)
        {
            if (shake > 0)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

                // Example: shake 0.5 with factor 1 lasts about half a second.
                shake -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                shake = 0f;
                camTransform.localPosition = originalPos;
            }
        }
        else
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        }
    }
}
