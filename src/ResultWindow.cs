/*
 * Base class for result windows. It captures a screenshot and passes it, with a message from the
 * subclass, to an Android share intent aimed at a Facebook or Twitter package.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultWindow : MonoBehaviour 
{
	public void ClickedFacebook()
	{
		SoundManager.getInstance().PlayPop();
		StartCoroutine(ShareScreenshot(getShareMessage(), SocialNetwork.FACEBOOK));
	}
	
	public void ClickedTwitter()
	{
		SoundManager.getInstance().PlayPop();
		StartCoroutine(ShareScreenshot(getShareMessage(), SocialNetwork.TWITTER));
	}

	private IEnumerator ShareScreenshot(string msg, SocialNetwork sn)
	{
		// Waiting for the end of the frame lets rendering finish, so ReadPixels captures the
		// completed screen.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		switch (sn)
		{
			case SocialNetwork.FACEBOOK:
				
				AndroidSocialGate.StartShareIntent("Amry Crush is a blast!", msg, tex, "facebook.katana");
			break;
			
			case SocialNetwork.TWITTER:

				AndroidSocialGate.StartShareIntent("Amry Crush is a blast!", msg, tex, "twi");
			break;
		}

		// The texture is destroyed once the share call returns.
		Destroy(tex);
	}
	
	protected virtual string getShareMessage()
	{
		// The base message is empty; subclasses override it.
		return string.Empty;
	}
}
