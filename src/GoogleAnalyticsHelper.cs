/*
 * Keeps one persistent analytics object alive. Instance builds it from the GAv3 Resources prefab
 * on first use, Awake caches its GoogleAnalyticsV3 component and keeps it across scenes, and
 * quitting stops the session.
 */
using UnityEngine;

[RequireComponent(typeof(GoogleAnalyticsV3))]
public class GoogleAnalyticsHelper : MonoBehaviour
{
	static GoogleAnalyticsHelper instance;
	public static GoogleAnalyticsHelper Instance
	{
		get
		{
			if (instance == null)
			{
				var gameObject = (GameObject)Instantiate(Resources.Load<GameObject>("GAv3"));
				instance = gameObject.GetComponent<GoogleAnalyticsHelper>();
			}
			return instance;
		}
	}

	public GoogleAnalyticsV3 GoogleAnalytics { get; private set; }

	protected virtual void Awake()
	{
		GoogleAnalytics = GetComponent<GoogleAnalyticsV3>();

		DontDestroyOnLoad(gameObject);
	}

	protected virtual void OnApplicationQuit()
	{
		GoogleAnalytics.StopSession();
	}
}
