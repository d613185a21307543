using UnityEngine;

/// <summary>Calls into the platform; here only quitting the app.</summary>
public class NativeUtility
{
    public static NativeUtility instance = new NativeUtility();

    public void QuitApp()
    {
        Application.Quit();
    }
}
