/*
 * Persistent holder of two background particle effects: the first instance survives scene loads,
 * later copies destroy their GameObject, and getInstance finds and caches it. PlayHearts and
 * PlayCoins assign their configured texture to the particle system's renderer material before
 * playing, so each effect shows its own image; AppManager calls PlayCoins after a completed
 * purchase.
 */
using UnityEngine;

public class CameraBackground : MonoBehaviour
{
	public ParticleSystem particleHearts;
	public Texture textureHeart;

	public ParticleSystem particleCoins;
	public Texture textureCoin;

	private static CameraBackground instance = null;
	private static bool created = false;

	/// <summary>
	/// Indexing managers[0] throws if no CameraBackground exists on the first call.
	/// </summary>
	public static CameraBackground getInstance()
	{
		if (instance == null)
		{
			UnityEngine.Object[] managers = FindObjectsOfType(typeof(CameraBackground));
			if (managers.Length > 1)
				Debug.Log("More than one instance of CameraBackground was created");
			instance = (CameraBackground) managers[0];
		}
		return instance;
	}

	void Awake()
	{
		if (!created)
		{
			// this is the first instance - make it persist
			DontDestroyOnLoad(this);
			created = true;
		}
		else
		{
			// this must be a duplicate from a scene reload - DESTROY!
			Destroy(this.gameObject);
		}
	}

	public void PlayHearts()
	{
		particleHearts.GetComponent<Renderer>().material.mainTexture = textureHeart;
		particleHearts.Play();
	}

	public void PlayCoins()
	{
		particleCoins.GetComponent<Renderer>().material.mainTexture = textureCoin;
		particleCoins.Play();
	}
}
