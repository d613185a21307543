/*
 * Keeps the first instance across scene loads; any later copy destroys its own GameObject in
 * Awake.
 */
using UnityEngine;

public class Singleton : MonoBehaviour {
    public static Singleton instance = null;
    public int hp;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
