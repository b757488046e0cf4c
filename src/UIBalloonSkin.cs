/*
 * Each skin item loads its sprite by sibling index and registers CheckSkin on the static Check
 * delegate. The image is shown white when the key "BalloonSkin" plus the index exists, and
 * half-transparent black otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIBalloonSkin : MonoBehaviour,IPointerUpHandler {

	public static System.Action Check;

	public Image SkinImg;
	
	int ID;

	void Awake()
	{
		Debug.Log("UIBalloonSkin--Awake");
		Check += CheckSkin;
		ID = transform.GetSiblingIndex();
		Debug.Log("ID:"+ID);
		SkinImg.sprite = SpriteManager. Load(string.Format("Balloon/{0}.png",ID));
		CheckSkin();
	}
	void OnDestroy()
	{
		Check -= CheckSkin;
	}
	void Update()
	{
		// Scale is 1.3 to the power of -|x|, e.g. x = ±1 gives about 0.77.
		float scale = Mathf.Pow(1.3f, transform.position.x*(transform.position.x<0?1:-1));//缩放
		SkinImg.transform.localScale=Vector3.one*scale;
	}

	void CheckSkin()
	{
		SkinImg.color=PlayerPrefs.HasKey("BalloonSkin"+ID)?Color.white:new Color(0,0,0,0.5f);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Debug.Log("点击了"+ID);
	}
}
