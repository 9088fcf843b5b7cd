/*
 * Each frame sets the Image to the closed sprite when TargetManager's state is NONE and to the
 * opened sprite when it is DRAG. Any other state keeps the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChest : MonoBehaviour {

	[SerializeField] private Sprite spriteOpened;
	[SerializeField] private Sprite spriteClosed;
	private Image mImage;

	// Use this for initialization
	void Awake () {
		mImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if (TargetManager.Instance.GetState () == TargetManager.State.NONE){
			mImage.sprite = spriteClosed;
		}else if (TargetManager.Instance.GetState () == TargetManager.State.DRAG){
			mImage.sprite = spriteOpened;
		}
	}
}
