/*
 * Receives social and image-picker results as method calls with one string argument and
 * rebroadcasts them as static C# events. Each method first checks its event for subscribers, since
 * raising an event that has none throws a NullReferenceException. Because the events are static,
 * any instance of this component feeds the same subscribers, such as CYTATECSocialAndroid.
 */
using UnityEngine;
using ExecuteEvents = CytatecEventSystem.ExecuteEvents;
using ICytatecEventHandler = CytatecEventSystem.ICytatecEventHandler;

public class CYTATECSocialAndroidCallback : MonoBehaviour {
	
	// PostSuccess, PostFail
	public delegate void OnSocialFacebookPostSuccessEvent();
	/// <summary>
	/// Facebook success subscribers get no arguments; the message passed to
	/// BravatecSocialFacebookSuccess is dropped.
	/// </summary>
	public static event OnSocialFacebookPostSuccessEvent OnSocialFacebookPostSuccess;
	
	public delegate void OnSocialFacebookPostFailEvent(string error);
	public static event OnSocialFacebookPostFailEvent OnSocialFacebookPostFail;
	
	public delegate void OnSocialFacebookOpeningEvent();
	public delegate void OnSocialFacebookOpenedEvent();
	public delegate void OnSocialFacebookClosedEvent();
	public static event OnSocialFacebookOpeningEvent OnSocialFacebookOpening;
	/// <summary>
	/// Opened and Closed reuse the Opening delegate type, so all three take no arguments.
	/// </summary>
	public static event OnSocialFacebookOpeningEvent OnSocialFacebookOpened;
	public static event OnSocialFacebookOpeningEvent OnSocialFacebookClosed;
	
	public delegate void OnChooseImageSuccessEvent(string imgPath);
	public static event OnChooseImageSuccessEvent OnChooseImageSuccess;
	
	/// <summary>
	/// The cancel and Twitter success delegates keep a string parameter, and their raisers pass the
	/// received string through unchanged.
	/// </summary>
	public delegate void OnChooseImageCanceledEvent(string ignore);
	public static event OnChooseImageCanceledEvent OnChooseImageCanceled;
	
	public delegate void OnSocialTwitterSuccessEvent(string ignore);
	public static event OnSocialTwitterSuccessEvent OnSocialTwitterPostSuccess;
	
	public delegate void OnSocialTwitterFailEvent(string error);
	public static event OnSocialTwitterFailEvent OnSocialTwitterPostFail;
	
	public void BravatecSocialFacebookSuccess(string message){
		if(OnSocialFacebookPostSuccess != null){
			OnSocialFacebookPostSuccess();
		}
	}
	
	public void BravatecSocialFacebookFail(string error){
		if(OnSocialFacebookPostFail != null){
			OnSocialFacebookPostFail(error);
		}
	}
	
	/// <summary>
	/// The string argument is ignored; only the call itself signals the state change.
	/// </summary>
	public void BravatecSocialFacebookOpening(string ignore){
		if(OnSocialFacebookOpening != null){
			OnSocialFacebookOpening();
		}
	}
	
	public void BravatecSocialFacebookOpened(string ignore){
		if(OnSocialFacebookOpened != null){
			OnSocialFacebookOpened();
		}
	}
	
	public void BravatecSocialFacebookClosed(string ignore){
		if(OnSocialFacebookClosed != null){
			OnSocialFacebookClosed();
		}
	}
	
	/// <summary>
	/// Passes the chosen image path straight to subscribers without checking it.
	/// </summary>
	public void BravatecSocialImageChooseSuccess(string imgPath){
		if(OnChooseImageSuccess != null){
			OnChooseImageSuccess(imgPath);
		}
	}
	
	public void BravatecSocialImageChooseCanceled(string ignore){
		if(OnChooseImageCanceled != null){
			OnChooseImageCanceled(ignore);
		}
	}
	
	public void BravatecSocialTwitterSuccess(string ignore){
		if(OnSocialTwitterPostSuccess != null){
			OnSocialTwitterPostSuccess(ignore);
		}
	}
	
	public void BravatecSocialTwitterFail(string error){
		if(OnSocialTwitterPostFail != null){
			OnSocialTwitterPostFail(error);
		}
	}
}
