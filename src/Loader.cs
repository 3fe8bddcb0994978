/*
 * Sends every scene change through a loader scene at index 0. Load stores the target scene and
 * optional movie in static fields. Start in the loader scene then loads that scene asynchronously,
 * falling back to defaultScene when none is set. On the first run, activation waits for the start
 * button's Continue; on later runs the scene switches as soon as loading ends.
 */
using UnityEngine;
using System;
public class Loader : MonoBehaviour
{
	[Tooltip("Default scene to load")]
	public string defaultScene="Main";
	[Tooltip("Progress bar for loading")]
	public UIProgressBar progressBar=null;
	[Tooltip("Button to allow finishing of loading")]
	public GameObject startButton=null;
	private AsyncOperation loadingStatus;
	private const string appId="YOUR_APP_ID";
	private const int LOADER_SCENE=0;
	private static string sceneName=null;
	private static string moviePath;
	private static bool loadedOnce=false;
	private bool moviePlayed=false;
	
	public static void Load(string scene)
	{
		Load(scene,string.Empty);
	}
	
	public static void Load(string scene,string movie)
	{
		moviePath=movie;
		sceneName=scene;
		Time.timeScale=1f;
		Application.LoadLevel(LOADER_SCENE);
	}
	
	public static void Reload()
	{
		Load(Application.loadedLevelName);
	}

	public static void LoadDefault()
	{
		Load(string.Empty);
	}
	
	public void Continue()
	{
		loadedOnce=true;
		loadingStatus.allowSceneActivation=true;
	}
	
	protected void Awake()
	{
		if(!loadedOnce)
		{
			Settings.Initialize();
			GoogleAnalyticsHelper.Instance.GoogleAnalytics.StartSession();			
			FB.Init(()=>{},null,null);
		}
	}
	
	protected void Start()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		Screen.autorotateToLandscapeLeft=true;
		Screen.autorotateToLandscapeRight=true;
		Screen.autorotateToPortrait=false;
		Screen.autorotateToPortraitUpsideDown=false;
		Screen.orientation=ScreenOrientation.AutoRotation;
		if(string.IsNullOrEmpty(sceneName))
		{
			sceneName=defaultScene;
		}
		this.loadingStatus=Application.LoadLevelAsync(sceneName);
		if(!loadedOnce)
		{
			loadingStatus.allowSceneActivation=false;
		}
		// Cleared so that a later visit without a named scene loads the default.
		sceneName=string.Empty;
	}
	
	protected void Update()
	{
		float progress=loadingStatus.progress;
		progressBar.value=progress;
		// While activation is held back, async progress stops at 0.9, so reaching it means the
		// scene is ready.
		if(progress>=0.9f)
		{
			if(!loadedOnce)
			{
				startButton.SetActive(true);
				enabled=false;
			}
			if(!moviePlayed)
			{
				if(!string.IsNullOrEmpty(moviePath))
				{
					Handheld.PlayFullScreenMovie(moviePath,Color.black,FullScreenMovieControlMode.Hidden);
				}
				moviePlayed=true;
			}
		}
	}
}
