/*
 * Shakes a transform for a set time. Assigning a positive runtime_origin while no shake runs
 * copies it to runtime and starts Cor_Shake. Cor_Shake offsets the position randomly, waits 0.05 ×
 * time_mult seconds, takes 0.05 off runtime and restarts itself. At zero it resets both values and
 * the position.
 */
using UnityEngine;
using System.Collections;

public class Shake_v2 : MonoBehaviour
{
    public Transform camTransform;

    [SerializeField]
    private float _runtime_origin;

    public float runtime;

    Vector3 originalPos;
    IEnumerator Cor_Current_Shake;

    public float shakeAmount = 0.7f;

    public float runtime_origin
    {
        get
        {
            return _runtime_origin;
        }
        set
        {
            _runtime_origin = value;
            // A new value during a running shake is stored but does not extend it, and assigning 0
            // starts nothing.
            if (runtime_origin > 0 && runtime <= 0)
            {
                runtime = runtime_origin;

                if (Cor_Current_Shake != null)
                    StopCoroutine(Cor_Current_Shake);
                Cor_Current_Shake = Cor_Shake();
                StartCoroutine(Cor_Current_Shake);
            }
        }
    }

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

    void OnDisable()
    {
        if(runtime > 0)
        {
            if (Cor_Current_Shake != null)
                StopCoroutine(Cor_Current_Shake);
            runtime = 0f;
            runtime_origin = 0f;
            camTransform.localPosition = originalPos;
        }
    }

    IEnumerator Cor_Shake()
    {
        camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        yield return new WaitForSeconds(0.05f * GameManager.instance.time_mult);
        // runtime counts steps, not elapsed time: 0.5 gives ten steps, which take one second when
        // time_mult is 2.
        runtime -= 0.05f;

        if(runtime > 0)
        {
            Cor_Current_Shake = Cor_Shake();
            StartCoroutine(Cor_Current_Shake);
        }
        else
        {
            runtime = 0f;
            runtime_origin = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
