// Stand-in for 2D Toolkit's tk2dSpriteAnimator and tk2dSpriteAnimationClip: plain play/pause/stop state over named clips.
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	// The prefab's clip data, set by the host; the first clip is the default one.
	public tk2dSpriteAnimationClip[] clips;

	public bool Playing { get; private set; }
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public int CurrentFrame { get; private set; }

	// Plays the default clip (the first).
	public void Play()
	{
		StartClip(clips != null && clips.Length > 0 ? clips[0] : null);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			Debug.Log("tk2dSpriteAnimator: no clip named " + name);
		}
		StartClip(clip);
	}

	public void Pause()
	{
		Playing = false;
	}

	public void Resume()
	{
		Playing = CurrentClip != null;
	}

	public void Stop()
	{
		Playing = false;
		CurrentFrame = 0;
	}

	public void SetFrame(int currFrame)
	{
		CurrentFrame = currFrame;
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (clips == null)
		{
			return null;
		}
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}

	private void StartClip(tk2dSpriteAnimationClip clip)
	{
		CurrentClip = clip;
		CurrentFrame = 0;
		Playing = clip != null;
	}
}
