// Stand-in for Android Native's AndroidNative (store page) and AndroidSocialGate (share): both only record in
// NativeHost.Records.
using UnityEngine;

public static class AndroidNative
{
	public static void OpenAppInStore(string bundleId)
	{
		NativeHost.Record("store page: " + bundleId);
	}
}

public static class AndroidSocialGate
{
	// Records "share: TARGET | CAPTION | MESSAGE | WxH" (the texture's size, or "no image").
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		string size = texture != null ? texture.width + "x" + texture.height : "no image";
		NativeHost.Record("share: " + packageNamePattern + " | " + caption + " | " + message + " | " + size);
	}
}
