/*
 * Builds a Java popup event manager when constructed. It looks up the current activity through
 * UnityPlayer and passes it to the Java constructor, along with the Unity listener wrapped in
 * AJPLiveOpsPopupUnityEventListener; the result is kept in a private field.
 */
using UnityEngine;

namespace IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
	class LiveOpsPopupEventManagerPlugin
	{
		AndroidJavaObject popupEventMgrAndroidObject;

		public LiveOpsPopupEventManagerPlugin(IgawLiveOpsPopupUnityEventListener listener)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			popupEventMgrAndroidObject = new AndroidJavaObject("com.igaworks.unity.plugin.IgawLiveOpsPopupEventManager", currentActivity, new AJPLiveOpsPopupUnityEventListener(listener));
			
		}
	}
}
