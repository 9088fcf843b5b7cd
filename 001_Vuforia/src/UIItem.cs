/*
 * Displays one inventory item. The quantity Text is found in Awake, and the child Image is looked
 * up on first use. The sprite is loaded from Resources with ".png" removed from the path, and a
 * failed load keeps the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour {

		private Image mItemImage;
		private Text mItemQuantity;

		public int mItemEffect;



		// Use this for initialization
		void Awake () {
				mItemQuantity = transform.GetComponentInChildren<Text> ();
		}

		public void SetItemImage(string imgPath)
		{
				Sprite img = Resources.Load <Sprite> (imgPath.Replace(".png",""));
				if (mItemImage == null)
						mItemImage = transform.GetComponentInChildren<Image> ();

				if (img != null) {

						mItemImage.sprite = img;
				}
		}

		public void SetQuantity(int quantity)
		{
				if (mItemQuantity != null)
						mItemQuantity.text = "" + quantity;

		}

		public void SetEffect(int effet)
		{
				mItemEffect = effet;
		}
}
