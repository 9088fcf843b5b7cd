using UnityEngine;
[System.Serializable]

/// <summary>
/// Keeps the camera following the player horizontally within the borders of the background
/// </summary>
public class camera_scene : MonoBehaviour {

	/// <summary>
	/// The offset between the camera and the player.
	/// </summary>
	public Vector3 myPos;
	/// <summary>
	/// The background.
	/// </summary>
	public Transform background;
	/// <summary>
	/// The width of the screen and the height, bwidth and bheight, the width and the height of the background.
	/// </summary>
	public float width, height, bwidth, bheight;

	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update () {
		var player = GameObject.FindGameObjectWithTag ("Player") ? GameObject.FindGameObjectWithTag ("Player").transform : null;

		if (background == null)
			background = GameObject.FindGameObjectWithTag ("decors").transform;


		width = Screen.width;
		height = Screen.height;
		bwidth = background.GetComponent<Renderer>().bounds.size.x;
		bheight = background.GetComponent<Renderer>().bounds.size.y;

		// Half the background width minus half the visible width, where visible width is the
		// screen aspect times the background height. For example, bwidth 20, bheight 10 and a
		// 1920x1080 screen give 10 - 8.89 = 1.11.
		var myBorder = bwidth / 2 - width / height * bheight / 2;

		// With no player, the camera keeps its position.
		if (GameObject.FindGameObjectWithTag ("Player")) {
			// The check uses the player's x plus the offset, so the camera stops at the borders.
			if (player.position.x + this.myPos.x < -myBorder) {
				var X = -myBorder;

				var myPos = this.transform.position;
				myPos.x = X;

				this.transform.position = myPos;
			} else if (player.position.x + this.myPos.x > myBorder) {
				var X = myBorder;

				var myPos = this.transform.position;
				myPos.x = X;

				this.transform.position = myPos;
			} else {
				// The field myPos.x is used here as the horizontal offset.
				var X = player.position.x + myPos.x;

				var pos = this.transform.position;
				pos.x = X;

				this.transform.position = pos;
			}
		}
	}

}
