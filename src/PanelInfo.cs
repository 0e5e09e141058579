/*
 * Shows one enemy's stats. The image is greyed with "?" text until Init supplies damage and HP,
 * then turns white with the numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInfo : MonoBehaviour 
{
	public Image image;
	public Text textDamage;
	public Text textHP;

	void Awake () 
	{
		image.color = new Color(0.2f, 0.2f, 0.2f);
		textDamage.text = "?";
		textHP.text = "?";
	}

	public void Init(int damage, int hp)
	{
		image.color = Color.white;
		textDamage.text = damage.ToString();
		textHP.text = hp.ToString();
	}
}
