/*
 * Scrolls a group of sprites and, in looping mode, recycles its children into an endless vertical
 * column. Start collects the children that render something into a list sorted from lowest to
 * highest. Update then moves the whole object each frame by a horizontal drift plus an amount tied
 * to how far the main camera moved vertically since the previous frame. When the lowest child
 * drops 15 units below the camera, it is moved above the highest one. It may be re-rolled as a
 * random collectible, and it is rotated to the end of the list so the order stays bottom to top.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScrollingScriptJump : MonoBehaviour {

	/// <summary>
	/// Height of the random vertical band: new y offsets are drawn as 6 - range * Random.value, so
	/// with 6 they fall between 0 and 6 above the reference.
	/// </summary>
	public float range = 6f;
	public bool isLinkedToCamera = false;
	public bool isLooping = false;
	public Vector2 speed = new Vector2(2, 2);

	public Vector2 direction = new Vector2(-1, 0);

	private List<Transform> backgroundPart;
	private GameObject Player;
	private GameObject camera;


	/// <summary>
	/// Camera y from the previous frame; vertical movement follows the change from this value, so
	/// it is refreshed every frame after use.
	/// </summary>
	private float cameraPrevY;
	

	void Start()
	{

		if (isLooping)
		{
			backgroundPart = new List<Transform>();

			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);

				// Only children with a renderer on themselves or below them join the list, because
				// recycling later reads bounds from a renderer.
				if (child.GetComponent<Renderer>() != null || child.GetComponentInChildren<Renderer>() != null)
				{
					backgroundPart.Add(child);

					if(child.name=="ObstaclePair")
					{		
						child.position = new Vector3 (child.position.x, 6-range * Random.value, child.position.z);
					}
				}
			}

			// Sorting by y makes the first element the lowest part and the last the highest, which
			// the recycling in Update relies on.
			backgroundPart = backgroundPart.OrderBy(
				t => t.position.y
			).ToList();

			Player = GameObject.FindGameObjectWithTag ("Player");
		}
		camera = GameObject.FindGameObjectWithTag ("MainCamera");


	}

	void Update()
	{
		// Mouvement

		Vector3 movement = new Vector3(
			speed.x * direction.x,
			speed.y * (camera.transform.position.y - cameraPrevY),
			0);
	
		// Both components are scaled by deltaTime; with speed.y 2 and a camera rise of 0.5 since
		// the last frame, the vertical term is 1 before scaling.
		movement *= Time.deltaTime;
		transform.Translate(movement);
		if (!isLooping)
		{
			cameraPrevY = camera.transform.position.y;
		}

		// Boucle
		if (isLooping)
		{
			// The name of the lowest part sets how strongly the group follows the camera this
			// frame: -10 times the camera delta for motif and tableau, and -20 with horizontal
			// drift for anything else, added on top of the movement already applied above.
			Transform firstChild = backgroundPart.FirstOrDefault();

			if (firstChild.name == "motif")
			{
				Vector3 vitesse = new Vector3(
					0,
					-10*(camera.transform.position.y - cameraPrevY),
					0);
				vitesse *= Time.deltaTime;

				transform.Translate(vitesse);

				cameraPrevY = camera.transform.position.y; // Position de la caméra en Y pour l'avancement des mouvements
			}
		

			else if (firstChild.name == "tableau")
			{
				Vector3 vitesse = new Vector3(
					0,
					-10*(camera.transform.position.y - cameraPrevY),
					0);
				vitesse *= Time.deltaTime;

				transform.Translate(vitesse);
				cameraPrevY = camera.transform.position.y; // Position de la caméra en Y pour l'avancement des mouvements
			}

			else
			{
				Vector3 vitesse = new Vector3(
					speed.x * direction.x,
					-20*(camera.transform.position.y - cameraPrevY),
					0);
				vitesse *= Time.deltaTime;

				transform.Translate(vitesse);

				cameraPrevY = camera.transform.position.y; // Position de la caméra en Y pour l'avancement des mouvements
			}


			if (firstChild != null)
			{
				
				// Recycle point: a part 15 units below the main camera is out of view and is
				// reused above the top part.
				if (firstChild.position.y < Camera.main.transform.position.y - 15) {
					Transform lastChild = backgroundPart.LastOrDefault();
					Vector3 lastPosition = lastChild.transform.position;
					// Full bounding-box extent of the top part, used to stack background tiles
					// directly on it.
					Vector3 lastSize = (lastChild.GetComponentInChildren<Renderer>().bounds.max - lastChild.GetComponentInChildren<Renderer>().bounds.min);

					if(firstChild.name!="motif" && firstChild.name != "tableau")
					{

						firstChild.position = new Vector3(
							3-6*Random.value, //position aleatoire sur x
							lastPosition.y + 6-range*Random.value, //position aleatoire sur y
							firstChild.position.z);


						firstChild.gameObject.GetComponent<SpriteRenderer>().enabled=true;
						firstChild.gameObject.GetComponent<BoxCollider>().enabled=true;
						Sprite item = new Sprite ();
						// Picks the collectible from 0 to 99: 50-99 banana and 9-49 orange (tag
						// jump), 8 mushroom (jump4), 6-7 green apple (jump1), 3-5 watermelon
						// (jump2), 0-2 ladybird (jump3).
						int id = Random.Range (0, 100);
						/*collectible standard*/
						/*banane*/
						if (id >= 50) {
							item = Resources.Load<Sprite> ("Collectibles/banana");
							firstChild.gameObject.GetComponent<SpriteRenderer> ().sprite = item;
							firstChild.tag = "jump";
							firstChild.position = new Vector3 (
								3 - 8 * Random.value, //position aleatoire sur x
								lastPosition.y + 6 - range * Random.value, //position aleatoire sur y
								firstChild.position.z);
						}
							/*pomme rouge*/
							if (id >= 9 && id < 50) {
								item = Resources.Load<Sprite> ("Collectibles/orange");
								firstChild.gameObject.GetComponent<SpriteRenderer> ().sprite = item;
								firstChild.tag = "jump";
							firstChild.position = new Vector3 (
								3 - 8 * Random.value, //position aleatoire sur x
								lastPosition.y + 6 - range * Random.value, //position aleatoire sur y
								firstChild.position.z);
							
							/*3 collectibles spéciaux*/
							}
							if (id >=8 && id <9) {
								item = Resources.Load<Sprite> ("Collectibles/mushroom_cyclopass");
								firstChild.gameObject.GetComponent<SpriteRenderer> ().sprite = item;
								firstChild.tag = "jump4";
							firstChild.position = new Vector3 (
								3 - 8 * Random.value, //position aleatoire sur x
								lastPosition.y + 6 - range * Random.value, //position aleatoire sur y
								firstChild.position.z);
							}
							if (id >5 && id <8) {
								item = Resources.Load<Sprite> ("Collectibles/green_apple");
								firstChild.gameObject.GetComponent<SpriteRenderer> ().sprite = item;
								firstChild.tag = "jump1";
							firstChild.position = new Vector3 (
								3 - 8 * Random.value, //position aleatoire sur x
								lastPosition.y + 6 - range * Random.value, //position aleatoire sur y
								firstChild.position.z);
							}
							if (id >2 && id <=5) {
								item = Resources.Load<Sprite> ("Collectibles/watermelon");
								firstChild.gameObject.GetComponent<SpriteRenderer> ().sprite = item;
								firstChild.tag = "jump2";
							firstChild.position = new Vector3 (
								3 - 8 * Random.value, //position aleatoire sur x
								lastPosition.y + 6 - range * Random.value, //position aleatoire sur y
								firstChild.position.z);
					}


					/*collectible speciaux*/
							if (id <=2) {
								item = Resources.Load<Sprite> ("Collectibles/ladybird");
								firstChild.gameObject.GetComponent<SpriteRenderer> ().sprite = item;
								firstChild.tag = "jump3";

							// The ladybird goes only 0.2 above the top part and up to 8 units to
							// its left, instead of in the random band.
							firstChild.position = new Vector3 (
								lastPosition.x - 8*Random.value, //position aleatoire sur x
								lastPosition.y + 0.2f, //position aleatoire sur y
								firstChild.position.z);
						}
				
						}
					

					    else if(firstChild.name=="tableau")
					{
						// Tableau parts leave a 2-unit gap above the top part; other backgrounds
						// are butted directly against it.
						firstChild.position = new Vector3(
							firstChild.position.x,
							lastPosition.y + lastSize.y+2,
							firstChild.position.z);
					}
					else
					{

						firstChild.position = new Vector3(
							firstChild.position.x,
							lastPosition.y + lastSize.y,
							firstChild.position.z);
					}
					// Moving the recycled part to the end keeps the list ordered bottom to top for
					// the next check.
					backgroundPart.Remove(firstChild);
					backgroundPart.Add(firstChild);
				}
			}
		}
	}
}
