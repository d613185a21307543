using Firebase;
using UnityEngine;

public class CrashlyticsInit : MonoBehaviour {


	// Use this for initialization
	void Start () {

		// The continuation may run off Unity's main thread, so only thread-agnostic calls such as
		// logging belong in it.
		Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
		{
			// Reading Result rethrows any fault raised by the dependency check.
			var dependencyStatus = task.Result;
			if (dependencyStatus == Firebase.DependencyStatus.Available)
			{
				// Create and hold a reference to your FirebaseApp, i.e.
				Firebase.FirebaseApp app = Firebase.FirebaseApp.DefaultInstance;
			}
			else
			{
				UnityEngine.Debug.LogError(System.String.Format(
					"Could not resolve all Firebase dependencies: {0}", dependencyStatus));
			}
		});
	}
	
}
