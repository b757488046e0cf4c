using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chosen skin on the title screen.
/// </summary>
public class UIBalloonSkinTitleItem : MonoBehaviour
{
	public static System.Action CheckBalloonSkinTitleItem;

	public Image SkinImg;

	void Awake()
	{
		CheckBalloonSkinTitleItem += CheckSkin;
		CheckSkin();
	}

	void OnDestroy()
	{
		CheckBalloonSkinTitleItem -= CheckSkin;
	}

	void CheckSkin()
	{
		SkinImg.sprite = SpriteManager.Load(string.Format("Balloon/{0}.png", GameManager.BalloonSkinID));
	}
}
