/*
 * Turns game events into hints shown on two message panels: while enabled it listens for tracking
 * changes, items added to the inventory, captured tetroks and picked chests. One-time hints
 * (welcome, tracking, and the first sighting of each inventory item) are gated by PlayerPrefs
 * counters or flags, so they stay suppressed in later sessions. Every display goes through
 * ShowMessagePanelDelayed. It hides whichever panel is showing, waits for that hide tween, then
 * fills the target panel and shows it. A picked chest's id goes both to the chest panel and to
 * mCurrentChestId, so the panel's buttons and OpenChest act on the same chest.
 */
using UnityEngine;
using System.Collections;

public class ARUIManager : MonoBehaviour {
	/*
	 * Manager for the UI in AR mode
	*/

	[SerializeField] private UIMessagePanel hintMsgPanel;

	[SerializeField] private Sprite 	defaultSprite;

	//Tetroks sprites
	[SerializeField] private Sprite 	cyclopassSprite;
	[SerializeField] private Sprite 	narborokSprite;
	[SerializeField] private Sprite 	kryzelifSprite;

	//Pet pieces sprites
	[SerializeField] private Sprite 	cycloPetSprite;
	[SerializeField] private Sprite 	narboPetSprite;
	[SerializeField] private Sprite 	kryzelPetSprite;

	[SerializeField] private Sprite 	cameraSprite;

	//Items sprites
	[SerializeField] private Sprite 	foodBagSprite;
	[SerializeField] private Sprite 	toolboxSprite;
	[SerializeField] private Sprite 	seedBagSprite;
	[SerializeField] private Sprite 	mushroomBasketSprite;

	[SerializeField] private UIChestMessagePanel  	chestMsgPanel;
	private bool 									isChestPanelShown;

	/// <summary>
	/// Holds the value read from PlayerPrefs in OnLevelWasLoaded, and ShowWelcomeMessagePanel
	/// increments it and writes it back. With a maximum of 1, the first display stores 1 and later
	/// scene loads skip the welcome.
	/// </summary>
	private int  mWelcomeMsgCount;
	public static readonly string 	WELCOME_MSG_STR_ID = "AR_welcome_msg";

	public static readonly float 	WELCOME_MSG_WAIT = 1f;
	public static readonly string 	WELCOME_MSG_PREF = "ARWelcomeMsgPanelCount";
	public static readonly int 		WELCOME_MSG_MAX_DISPLAY_COUNT = 1; // Display "Welcome" message only once

	private int  mTrackingHintCount;
	public static readonly string  	TRACKING_HINT_PREF = "ARTrackingHintCount";
	public static readonly string 	TRACKING_MSG_STR_ID = "AR_tracking_hint_msg";
	public static readonly int 		TRACKING_HINT_MAX_DISPLAY_COUNT = 1; // Display it only once

	/// <summary>
	/// The per-item key is this prefix plus the item's inventoryId, and any stored value above 0
	/// means that item's hint was already shown.
	/// </summary>
	public static readonly string 	ITEM_MSG_PREF = "arItem_msg_"; //Followed by item id
	public static readonly string 	OBJECT_MSG_STR_ID = "AR_object_hint_msg";
	public static readonly string 	OBJECT_OWNED_MSG_STR_ID = "AR_object_owned_msg";
	/// <summary>
	/// Placeholder tokens in the OBJECT_MSG_STR_ID text, and every occurrence of each one is
	/// replaced.
	/// </summary>
	public static readonly string 	OBJECT_MSG_QUANTITY = "[itemQuantity]";
	public static readonly string 	OBJECT_MSG_NAME = "[itemName]";
	public static readonly string 	OBJECT_MSG_RECEIVER = "[receiverName]";
	public static readonly string 	STR_YOUR_INVENTORY =  "AR_your_inventory";
	public static readonly string 	STR_YOUR_FOOD_BAG =  "AR_your_food_bag";
	public static readonly string 	STR_YOUR_SEED_BAG =  "AR_your_seed_bag";
	public static readonly string 	STR_YOUR_MUSHROOM_BASKET =  "AR_your_mushroom_basket";
	public static readonly string 	STR_YOUR_TOOLBOX =  "AR_your_toolbox";

	public static readonly string 	CHEST_NO_KEY_MSG_STR_ID = "AR_chest_no_key_msg";
	public static readonly string 	CHEST_KEY_MSG_STR_ID = "AR_chest_key_msg";
	public static readonly string 	CHEST_OWNED_MSG_STR_ID = "AR_chest_owned_msg";
	public static readonly string 	CHEST_OPENED_MSG_STR_ID = "AR_chest_opened_msg";
	/// <summary>
	/// -1 means no chest is selected. HandleOnChestPicked sets it, and HidePanel resets it.
	/// </summary>
	private long mCurrentChestId = -1;

	public static readonly string 	CYCLOPASS_MSG_STR_ID = "AR_cyclopass_hint_msg";
	public static readonly string 	NARBOROK_MSG_STR_ID = "AR_narborok_hint_msg";
	public static readonly string 	KRYZELIF_MSG_STR_ID = "AR_kryzelif_hint_msg";
	public static readonly string 	PET_FRAGMENT_MSG_STR_ID = "AR_pet_hint_msg";

	/// <summary>
	/// The events are static, so the matching removals in OnDisable are what stop them from calling
	/// this component after it is disabled or destroyed.
	/// </summary>
	void OnEnable () {

		BookTrackableEventHandler.onTrackingChanged += HandleOnTrackingChanged;

		InventoryManager.onInventoryItemAdded += HandleOnCollectibleFound;

		CharactersManager.onTetrokCaptured += HandleOnTetrokCaptured;

		TargetManager.onChestPicked += HandleOnChestPicked;
	}

	void OnDisable () {

		BookTrackableEventHandler.onTrackingChanged -= HandleOnTrackingChanged;

		InventoryManager.onInventoryItemAdded -= HandleOnCollectibleFound;

		CharactersManager.onTetrokCaptured -= HandleOnTetrokCaptured;

		TargetManager.onChestPicked -= HandleOnChestPicked;
	}

	void OnLevelWasLoaded (int level) {

		//Display welcome panel if it has not been displayed already	
		mWelcomeMsgCount = PlayerPrefs.GetInt (WELCOME_MSG_PREF, 0);
		if(mWelcomeMsgCount < WELCOME_MSG_MAX_DISPLAY_COUNT) {
			StartCoroutine (ShowWelcomePanelDelayed());
		}
	}

	/*----------------------------------Tracking Hints--------------------------------*/
	private void HandleOnTrackingChanged(bool tracked){
		
		// The count is read from PlayerPrefs on every tracking change, so the stored value
		// decides, not a field left over from earlier.
		mTrackingHintCount = PlayerPrefs.GetInt (TRACKING_HINT_PREF, 0);

		// Only gaining tracking can show the hint. A false value never shows anything.
		if (tracked && mTrackingHintCount < TRACKING_HINT_MAX_DISPLAY_COUNT) {
			ShowTrackingMessagePanel();
		}
	}

	private void ShowTrackingMessagePanel () {
		
		string textMsg = TextesManager.LoadTexte(TRACKING_MSG_STR_ID);

		StartCoroutine (ShowMessagePanelDelayed (hintMsgPanel, cameraSprite, null, textMsg));

		// The pre-increment stores the new count, so with a maximum of 1 the first hint writes 1
		// and blocks the rest.
		PlayerPrefs.SetInt (TRACKING_HINT_PREF, ++mTrackingHintCount);
	}
	/*----------------------------------End of Tracking Hints--------------------------------*/

	/*----------------------------------Collectible found Hints--------------------------------*/
	private void HandleOnCollectibleFound(InventoryItem item){

		if (item == null) {
			return;
		}

		string playerPref = ITEM_MSG_PREF + item.inventoryId;

		bool itemMsgDisplayed = (PlayerPrefs.GetInt (playerPref, 0) > 0) ? true : false;

		if (!itemMsgDisplayed) {
			Sprite itemSprite = defaultSprite;

			// Each branch assigns this. The pet branch sets it to null so the generic message
			// below is skipped, because that branch shows its own.
			string receiverStr;

			//Get the sprite according to the type of the item
			if(InventoryItemConstants.CAT_FOOD.Equals(item.category)){

				// Equals is called on the constant, so a null category falls through these checks
				// without throwing. The pet check tests for null before StartsWith.
				receiverStr = TextesManager.LoadTexte(STR_YOUR_FOOD_BAG);

				itemSprite = foodBagSprite;

			}else if(InventoryItemConstants.CAT_TOOLS.Equals(item.category)){

				receiverStr = TextesManager.LoadTexte(STR_YOUR_TOOLBOX);

				itemSprite = toolboxSprite;

			}else if(InventoryItemConstants.CAT_MUSHROOM.Equals(item.category)){
			
				receiverStr = TextesManager.LoadTexte(STR_YOUR_MUSHROOM_BASKET);
			
				itemSprite = mushroomBasketSprite;
			
			}else if(InventoryItemConstants.CAT_SEED.Equals(item.category)){

				receiverStr = TextesManager.LoadTexte(STR_YOUR_SEED_BAG);

				itemSprite = seedBagSprite;
			
			}else if(!string.IsNullOrEmpty(item.category) && item.category.StartsWith(InventoryItemConstants.CAT_PET_PREFIX)){

				receiverStr = null;

				itemSprite = LoadItemSprite(item.id);

				//Display "pet fragment" message
				string petMsg = TextesManager.LoadTexte(PET_FRAGMENT_MSG_STR_ID);

				//Select pet icon according to the item id
				Sprite petIconSprite = null;
				// The pet icon comes from whichever id array contains the item id. If none does,
				// it stays null, and SetBackgroundSprite then hides the background image.
				if(System.Array.IndexOf(InventoryItemConstants.CYCLO_PET_IDS, item.id) != -1){
					petIconSprite = cycloPetSprite;
				}else if(System.Array.IndexOf(InventoryItemConstants.NARBO_PET_IDS, item.id) != -1){
					petIconSprite = narboPetSprite;
				}else if(System.Array.IndexOf(InventoryItemConstants.KRYZEL_PET_IDS, item.id) != -1){
					petIconSprite = kryzelPetSprite;
				}

				//Save it as true
				PlayerPrefs.SetInt(playerPref, 1);

				StartCoroutine (ShowMessagePanelDelayed (hintMsgPanel, itemSprite, petIconSprite, petMsg));

			}else{
				//Default sprite and quantity
				receiverStr = TextesManager.LoadTexte(STR_YOUR_INVENTORY);

				// Any other category gets its sprite from the item's UI texture, with
				// defaultSprite as the fallback.
				itemSprite = LoadItemSprite(item.id);
			}

			if(!string.IsNullOrEmpty(receiverStr)) {
				
				string textMsg = TextesManager.LoadTexte(OBJECT_MSG_STR_ID);
				// The quantity becomes text through string concatenation, and each token is
				// swapped for its value.
				textMsg = textMsg.Replace (OBJECT_MSG_QUANTITY, ""+item.quantity)
					.Replace (OBJECT_MSG_NAME, item.itemName)
					.Replace (OBJECT_MSG_RECEIVER, receiverStr);
				
				//Save it as true
				PlayerPrefs.SetInt(playerPref, 1);

				// The flag was saved before the coroutine starts, so the item counts as shown even
				// if the panel never appears.
				StartCoroutine (ShowMessagePanelDelayed (hintMsgPanel, itemSprite, null, textMsg));
			}
		}
	}

	private void HandleOnCollectibleAlreadyOwned(InventoryItem item){
		if (item == null) {
			return;
		}

		string textMsg = TextesManager.LoadTexte(OBJECT_OWNED_MSG_STR_ID);

		if(textMsg != null && !textMsg.Equals(string.Empty)){
			StartCoroutine (ShowMessagePanelDelayed (hintMsgPanel, defaultSprite, null, textMsg));
		}
	}

	/// <summary>
	/// Looks up the item's UI texture path through InventoryManager, strips the extension, and
	/// loads the sprite from Resources. An empty path or a failed load yields defaultSprite.
	/// </summary>
	private Sprite LoadItemSprite(long id){
		Sprite itemSprite = null;

		string itemTexture = InventoryManager.Instance.GetItemUITexture (id);

		if (!string.IsNullOrEmpty (itemTexture)) {

			string ext = System.IO.Path.GetExtension(itemTexture);
			
			// Resources.Load takes paths without extension, e.g. "items/key.png" becomes
			// "items/key"; Replace removes every occurrence of the extension text, not only the
			// last. A path without extension is kept as it is.
			if (ext != string.Empty) {
				itemTexture = itemTexture.Replace (ext, string.Empty);
			}

			itemSprite = Resources.Load <Sprite>(itemTexture);
		}

		// Unity's object-to-bool test treats a null sprite as false, so a missing resource falls
		// back here.
		if (!itemSprite) {
			itemSprite = defaultSprite;
		}

		return itemSprite;
	}
	/*----------------------------------End of Collectible found Hints--------------------------------*/

	/*----------------------TETROK FOUND-------------------------------------------*/
	private void HandleOnTetrokCaptured(string tetrokId){

		// An unknown tetrok id leaves textMsg null, and nothing is displayed.
		string textMsg = null;
		Sprite itemSprite = defaultSprite;

		if (CharactersConstants.CYCLOPASS.Equals (tetrokId)) {
			textMsg = TextesManager.LoadTexte (CYCLOPASS_MSG_STR_ID);			
			itemSprite  = cyclopassSprite;
		} else if (CharactersConstants.NARBOROK.Equals (tetrokId)) {
			textMsg = TextesManager.LoadTexte (NARBOROK_MSG_STR_ID);
			itemSprite = narborokSprite;
		} else if (CharactersConstants.KRYZELIF.Equals (tetrokId)) {
			textMsg = TextesManager.LoadTexte (KRYZELIF_MSG_STR_ID);
			itemSprite = kryzelifSprite;
		}

		if(!string.IsNullOrEmpty(textMsg)) {
			StartCoroutine (ShowMessagePanelDelayed (hintMsgPanel, itemSprite, null, textMsg));
		}
	}
	/*----------------------End of TETROK FOUND-----------------------------------*/

	/*----------------------CHEST FOUND-------------------------------------------*/
	private void HandleOnChestPicked(long chestId){
		
		// Returns before any inventory lookup when no chest panel is assigned.
		if (!chestMsgPanel) {
			return;
		}

		bool showButtons = false;
		string textMsg = null;
		
		// The key check sets a first message and the button state. The ownership check after it
		// overrides both. For example, with 2 keys and a chest quantity of 1, the owned message
		// shows with no buttons.
		if(InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID) <= 0){
			textMsg = TextesManager.LoadTexte(CHEST_NO_KEY_MSG_STR_ID);
			showButtons = false;
		}else{
			textMsg = TextesManager.LoadTexte(CHEST_KEY_MSG_STR_ID);
			showButtons = true;
		}
		
		if(InventoryManager.Instance.GetItemQuantity(chestId) > 0){
			textMsg = TextesManager.LoadTexte(CHEST_OWNED_MSG_STR_ID);
			showButtons = false;
		}
		
		// The panel's yes button uses this id. mCurrentChestId serves OpenChest, which is called
		// from outside this class.
		chestMsgPanel.SetChestId (chestId);
		chestMsgPanel.ShowButtons (showButtons);
		mCurrentChestId = chestId;

		StartCoroutine (ShowMessagePanelDelayed (chestMsgPanel, null, null, textMsg));
	}
	/*----------------------------------End of CHEST FOUND--------------------------------*/

	/*----------------------------------WELCOME MESSAGE--------------------------------*/
	private IEnumerator ShowWelcomePanelDelayed () {

		if (!hintMsgPanel) {
			yield return null;
		}

		// Waits WELCOME_MSG_WAIT seconds (1 s) after the scene load before showing the welcome.
		yield return new WaitForSeconds (WELCOME_MSG_WAIT);

		ShowWelcomeMessagePanel ();
	}

	/// <summary>
	/// Public so it can also be triggered from UI. Each call increments the stored count, whether
	/// or not the maximum was reached.
	/// </summary>
	public void ShowWelcomeMessagePanel () {

		//Display it with cameraSprite only info icon
		string textMsg = TextesManager.LoadTexte(WELCOME_MSG_STR_ID);

		StartCoroutine (ShowMessagePanelDelayed (hintMsgPanel, cameraSprite, null, textMsg));

		PlayerPrefs.SetInt (WELCOME_MSG_PREF, ++mWelcomeMsgCount);
	}
	/*----------------------------------End of WELCOME MESSAGE--------------------------------*/


	private IEnumerator ShowMessagePanelDelayed (UIMessagePanel msgPanel, Sprite itemSprite, Sprite backgroundSprite, string textStr) {
				
		if (!msgPanel) {
			yield return null;
		}
		
		// Activates the target panel first. If any panel was visible, it then waits one end of
		// frame plus 0.5 s for the hide tween before filling and showing the panel.
		msgPanel.gameObject.SetActive(true);

		if (HideVisiblePanels()) {
			float tweenTime = 0.5f;

			yield return new WaitForEndOfFrame();
			
			yield return new WaitForSeconds (tweenTime);
		}

		// Null or empty text leaves the panel's previous text in place.
		if (!string.IsNullOrEmpty (textStr)) {
			msgPanel.SetText (textStr);
		}

		// SetItemSprite ignores null, so the previous item image stays. SetBackgroundSprite with
		// null hides the background image.
		msgPanel.SetItemSprite (itemSprite);

		msgPanel.SetBackgroundSprite (backgroundSprite);

		msgPanel.Show (true);

		yield return null;
	}

	/// <summary>
	/// Also clears the current chest id, so an OpenChest after this passes -1.
	/// </summary>
	public void HidePanel (UIMessagePanel msgPanel) {

		msgPanel.Show (false);

		mCurrentChestId = -1;
	}

	/// <summary>
	/// Reports whether either panel was hidden, and ShowMessagePanelDelayed uses that to decide
	/// whether to wait for the hide tween.
	/// </summary>
	private bool HideVisiblePanels () {
		bool wasActive = false;

		//Sequential order matters
		if (hintMsgPanel.isShown) {
			hintMsgPanel.Show (false);
			wasActive = true;
		}

		if (chestMsgPanel.isShown) {
			chestMsgPanel.Show (false);
			wasActive = true;
		}
		
		return wasActive;
	}

	/*------------------------------------------------------------------------------------------------ */

	/*
	* CHEST BUTTONS 
	*/
	public void OpenChest () {
		// Uses the id of the last picked chest, or -1 if none was picked or HidePanel ran since.
		InventoryManager.Instance.OpenChest (mCurrentChestId);
	}
	/*
	* END OF CHEST BUTTONS 
	*/
}
