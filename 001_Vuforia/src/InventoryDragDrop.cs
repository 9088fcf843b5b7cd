/*
 * Lets the player drag an inventory item onto the pet's mouth to feed or cure it, or onto a garden
 * hole to plant it. OnBeginDrag caches the start position and parent, lifts the item onto
 * MainPanel, reads the pet's species and stage from its object name, and loads the item's preset.
 * OnDrag shrinks the item as it nears the mouth and, once close, tweens it in and disables the
 * drop-back; eatthat then applies the species-specific effect and consumes one unit. OnEndDrag
 * restores raycasts and, unless eating was locked in, tweens the item back and reparents it
 * through SetAsInventoryChild.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDragDrop : MonoBehaviour,IBeginDragHandler,IDragHandler, IEndDragHandler 
{
/// <summary>
/// Static so InventoryDrop can reach the item under the pointer; it is set in OnBeginDrag and
/// cleared in OnEndDrag, so it only holds a value during a drag.
/// </summary>
public static GameObject mPickedObject;
/// <summary>
/// Cleared when the item gets within 60 pixels of the mouth, so OnEndDrag skips the return tween
/// and the eating tween can finish.
/// </summary>
bool lacherPossible=true;
private Transform mMainCanvasTransform;
private CanvasGroup mCanvasGroup;
private Vector3 mStartPosition;
private Transform mStartParent;
private Animator anim;
private GameObject player;
private GameObject bouche;

private GameObject hole1;
private GameObject hole2;
private GameObject hole3;
private GameObject hole4;

private InventoryItemPresets objet = new InventoryItemPresets();
private Camera mCamera;
/// <summary>
/// Effect code from the dragged item's preset: values below 997 go through the feeding path, 997,
/// 998 and 999 are the cure codes matched per species, and 1001 triggers the extra handling in
/// OnEndDrag.
/// </summary>
private int ItemEffect;
private float hunger;
private string playerid;
/// <summary>
/// Growth stage 1 to 4 taken from a digit in the pet's name; it keeps its previous value if no
/// digit is found.
/// </summary>
private int playerevol;
private bool ChangeMood;

void Awake() {
iTween.Init (gameObject);
}

public void OnBeginDrag(PointerEventData eventData)
{
mPickedObject=gameObject;
mStartPosition=transform.position;
mStartParent=transform.parent;
playerid=string.Empty;
if(mCanvasGroup==null)
		{mCanvasGroup=GetComponent<CanvasGroup>();}
		// Turned off so pointer raycasts pass through the dragged item to drop targets such as
		// InventoryDrop underneath it.
		mCanvasGroup.blocksRaycasts=false;

if(mMainCanvasTransform==null)
		{mMainCanvasTransform=GameObject.Find("MainPanel").transform;}
// Moving the item under MainPanel as the last sibling draws it above the other UI while dragging;
// SetAsInventoryChild later restores the original parent.
transform.SetParent(mMainCanvasTransform,false);
transform.SetAsLastSibling();

mCamera=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();


player=GameObject.FindGameObjectWithTag("Player");
bouche=GameObject.Find("bouche");

if (player){
anim= player.GetComponent<Animator>();
// Species is chosen by a substring of the player object's name; if several match, the later test
// wins. Likewise the highest digit from 1 to 4 sets playerevol, so a name holding both 1 and 3
// gives 3.
if ((player).name.Contains("cyclopass")){playerid = "cyclopass"; }
if ((player).name.Contains("kryzelyf")){playerid = "kryzelyf"; }
if ((player).name.Contains("narborok")){playerid = "narborok"; }
if ((player).name.Contains("1")){playerevol = 1;}
if ((player).name.Contains("2")){playerevol = 2;}
if ((player).name.Contains("3")){playerevol = 3;}
if ((player).name.Contains("4")){playerevol = 4;}

hunger=scene.GetHumeur();
}

string nom=mPickedObject.name;
// Finds an inventory entry named like the dragged object with at least one unit, then its preset;
// that preset supplies the effect code and category used for the rest of the drag.
InventoryItem item=InventoryManager.Instance.GetItemWithMinQuantity(nom,1);
objet = InventoryManager.Instance.GetItemPresets(item.id);
ItemEffect = objet.effect;
// For a feeding item on an idle pet (mange 0), a hunger value below 1 starts mange state 1;
// otherwise a text is shown and mange stays 0, so OnDrag's feeding branch does not engage.
if (ItemEffect<997 && player && anim.GetInteger("mange")==0){
if(hunger<1){anim.SetInteger("mange",1);}
else{TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom011"));}
}

if(ItemEffect==1001){ChangeMood=true;}


// Hole references are only fetched for seeds when a potager object exists; OnDrag's planting
// branch tests hole1 to know whether this happened.
if(objet.category == "Graine" && GameObject.Find ("potager")){
hole1 = GameObject.Find("Troue-1");
hole2 = GameObject.Find("Troue-2");
hole3 = GameObject.Find("Troue-3");
hole4 = GameObject.Find("Troue-4");
}


// Enlarged while dragging; OnDrag shrinks it near the mouth and OnEndDrag resets it to 1.
transform.localScale=new Vector3(1.5f,1.5f,0f);
}

public void OnDrag(PointerEventData eventData)
{
if(player){
// Screen-space position of the mouth object, compared in pixels with the pointer position below.
Vector3 taille = mCamera.WorldToScreenPoint(bouche.transform.position);
transform.position=Input.mousePosition;
// Cure code the current species accepts: 997 for cyclopass, 998 for kryzelyf, 999 for narborok,
// and 0 when no species matched.
int Objet = 0;
if(playerid == "cyclopass"){Objet = 997;}
if(playerid == "kryzelyf"){Objet = 998;}
if(playerid == "narborok"){Objet = 999;}

//################GESTION ANIMATIONS######################
 if(anim.GetBool("sick") && playerid == "cyclopass" && ItemEffect==997){ // medicament amena
// Bands are tested from far to near, so the nearest matching band sets the final scale; for
// cyclopass they are 250, 200, 150, 100 and 50 pixels on both axes. Within 60 pixels the drop-back
// is disabled and the item tweens to the mouth, calling eatthat on arrival.
float a = transform.position.x - taille.x;
  float b = transform.position.y - taille.y;
if(Mathf.Abs(a)>250 || Mathf.Abs(b)>250)
{transform.localScale=new Vector3(1.5f,1.5f,0f);}
if(Mathf.Abs(a)<250 && Mathf.Abs(b)<250)
{transform.localScale=new Vector3(0.9f,0.9f,0f);}
if(Mathf.Abs(a)<200 && Mathf.Abs(b)<200)
{transform.localScale=new Vector3(0.8f,0.8f,0f);}
if(Mathf.Abs(a)<150 && Mathf.Abs(b)<150)
{transform.localScale=new Vector3(0.7f,0.7f,0f);}
if(Mathf.Abs(a)<100 && Mathf.Abs(b)<100)
{transform.localScale=new Vector3(0.6f,0.6f,0f);}
if(Mathf.Abs(a)<50 && Mathf.Abs(b)<50)
{transform.localScale=new Vector3(0.3f,0.3f,0f);}
if(Mathf.Abs(a)<60 && Mathf.Abs(b)<60)
{ lacherPossible=false;
iTween.MoveTo (gameObject, iTween.Hash("position", taille,"speed",120f,"easetype", iTween.EaseType.linear, "oncomplete","eatthat"));}
}
if(anim.GetBool("sick") && playerid == "kryzelyf" && ItemEffect==998){ // medicament amena
// Same scheme with tighter bands of 150, 130, 110, 90 and 50 pixels. Example: a = 120 and b = 40
// pass the 150 and 130 tests but not 110, giving scale 0.8.
float a = transform.position.x - taille.x;
  float b = transform.position.y - taille.y;
if(Mathf.Abs(a)>150 || Mathf.Abs(b)>150)
{transform.localScale=new Vector3(1.5f,1.5f,0f);}
if(Mathf.Abs(a)<=150 && Mathf.Abs(b)<=150)
{transform.localScale=new Vector3(0.9f,0.9f,0f);}
if(Mathf.Abs(a)<130 && Mathf.Abs(b)<130)
{transform.localScale=new Vector3(0.8f,0.8f,0f);}
if(Mathf.Abs(a)<110 && Mathf.Abs(b)<110)
{transform.localScale=new Vector3(0.7f,0.7f,0f);}
if(Mathf.Abs(a)<90 && Mathf.Abs(b)<90)
{transform.localScale=new Vector3(0.6f,0.6f,0f);}
if(Mathf.Abs(a)<50 && Mathf.Abs(b)<50)
{transform.localScale=new Vector3(0.3f,0.3f,0f);}
  if(Mathf.Abs(a)<60 && Mathf.Abs(b)<60)
{ lacherPossible=false;
iTween.MoveTo (gameObject, iTween.Hash("position", taille,"speed",120f,"easetype", iTween.EaseType.linear, "oncomplete","eatthat"));}
}
if(anim.GetBool("sick") && playerid == "narborok" && ItemEffect==999){ // medicament amena
float a = transform.position.x - taille.x;
  float b = transform.position.y - taille.y;
if(Mathf.Abs(a)>150 || Mathf.Abs(b)>150)
{transform.localScale=new Vector3(1.5f,1.5f,0f);}
if(Mathf.Abs(a)<=150 && Mathf.Abs(b)<=150)
{transform.localScale=new Vector3(0.9f,0.9f,0f);}
if(Mathf.Abs(a)<130 && Mathf.Abs(b)<130)
{transform.localScale=new Vector3(0.8f,0.8f,0f);}
if(Mathf.Abs(a)<110 && Mathf.Abs(b)<110)
{transform.localScale=new Vector3(0.7f,0.7f,0f);}
if(Mathf.Abs(a)<90 && Mathf.Abs(b)<90)
{transform.localScale=new Vector3(0.6f,0.6f,0f);}
if(Mathf.Abs(a)<50 && Mathf.Abs(b)<50)
{transform.localScale=new Vector3(0.3f,0.3f,0f);}
 if(Mathf.Abs(a)<60 && Mathf.Abs(b)<60)
{ lacherPossible=false;
iTween.MoveTo (gameObject, iTween.Hash("position", taille,"speed",120f,"easetype", iTween.EaseType.linear, "oncomplete","eatthat"));}
}

// Since && binds tighter than ||, this holds when mange is 1, or when mange is 6 and the effect
// equals this species' cure code; inside, only effects below 997 are scaled and tweened.
if(anim.GetInteger("mange")==1 || anim.GetInteger("mange")==6 && ItemEffect==Objet){
float a = transform.position.x - taille.x;
  float b = transform.position.y - taille.y;
  if(ItemEffect<997){
if(Mathf.Abs(a)>150 || Mathf.Abs(b)>150)
{transform.localScale=new Vector3(1.5f,1.5f,0f);}
if(Mathf.Abs(a)<=150 && Mathf.Abs(b)<=150)
{transform.localScale=new Vector3(0.9f,0.9f,0f);}
if(Mathf.Abs(a)<130 && Mathf.Abs(b)<130)
{transform.localScale=new Vector3(0.8f,0.8f,0f);}
if(Mathf.Abs(a)<110 && Mathf.Abs(b)<110)
{transform.localScale=new Vector3(0.7f,0.7f,0f);}
if(Mathf.Abs(a)<90 && Mathf.Abs(b)<90)
{transform.localScale=new Vector3(0.6f,0.6f,0f);}
if(Mathf.Abs(a)<50 && Mathf.Abs(b)<50)
{transform.localScale=new Vector3(0.3f,0.3f,0f);}
 if(Mathf.Abs(a)<60 && Mathf.Abs(b)<60)
{ lacherPossible=false;
iTween.MoveTo (gameObject, iTween.Hash("position", taille,"speed",120f,"easetype", iTween.EaseType.linear, "oncomplete","eatthat"));}
}
}
}

// The holes are only found in the garden.
if(objet.category== "Graine" && hole1){

// Each hole is compared with the pointer in screen pixels; within 25 on both axes the item is
// planted there through SceneJardin.planter and sent back toward its start slot.
Vector3 taille = mCamera.WorldToScreenPoint(hole1.transform.position);
Vector3 taille2 = mCamera.WorldToScreenPoint(hole2.transform.position);
Vector3 taille3 = mCamera.WorldToScreenPoint(hole3.transform.position);
Vector3 taille4 = mCamera.WorldToScreenPoint(hole4.transform.position);
// Moves the item with the pointer here as well, since the block above only does so when a player
// exists.
transform.position=Input.mousePosition;

float Delta_x = (transform.position.x - taille.x);
float Delta_y = (transform.position.y - taille.y);
float Delta_x2 = (transform.position.x - taille2.x);
float Delta_y2 = (transform.position.y - taille2.y);
float Delta_x3 = (transform.position.x - taille3.x);
float Delta_y3 = (transform.position.y - taille3.y);
float Delta_x4 = (transform.position.x - taille4.x);
float Delta_y4 = (transform.position.y - taille4.y);

  if(Mathf.Abs(Delta_x)<25 && Mathf.Abs(Delta_y)<25){
	Debug.Log("proche 1");
	GameObject.Find ("potager").GetComponent<SceneJardin>().planter("Troue-1",objet, mPickedObject);
	// The return tween only runs while the item is still under its start parent or MainPanel;
	// SetAsInventoryChild then restores the start parent when it completes.
	if(transform.parent==mStartParent || transform.parent==mMainCanvasTransform){
      iTween.MoveTo (gameObject, iTween.Hash("position", mStartPosition,"speed",1200f, "easetype", iTween.EaseType.linear, "oncomplete","SetAsInventoryChild", "oncompletetarget", gameObject));}
     }
     
if(Mathf.Abs(Delta_x2)<25 && Mathf.Abs(Delta_y2)<25){
	Debug.Log("proche 2");
	GameObject.Find ("potager").GetComponent<SceneJardin>().planter("Troue-2",objet, mPickedObject);
	if(transform.parent==mStartParent || transform.parent==mMainCanvasTransform){
      iTween.MoveTo (gameObject, iTween.Hash("position", mStartPosition,"speed",1200f, "easetype", iTween.EaseType.linear, "oncomplete","SetAsInventoryChild", "oncompletetarget", gameObject));}
     }

     
if(Mathf.Abs(Delta_x3)<25 && Mathf.Abs(Delta_y3)<25){
	Debug.Log("proche 3");
	GameObject.Find ("potager").GetComponent<SceneJardin>().planter("Troue-3",objet, mPickedObject);
	if(transform.parent==mStartParent || transform.parent==mMainCanvasTransform){
      iTween.MoveTo (gameObject, iTween.Hash("position", mStartPosition,"speed",1200f, "easetype", iTween.EaseType.linear, "oncomplete","SetAsInventoryChild", "oncompletetarget", gameObject));}
     }
     
if(Mathf.Abs(Delta_x4)<25 && Mathf.Abs(Delta_y4)<25){
	Debug.Log("proche 4");
	GameObject.Find ("potager").GetComponent<SceneJardin>().planter("Troue-4",objet, mPickedObject);
	if(transform.parent==mStartParent || transform.parent==mMainCanvasTransform){
      iTween.MoveTo (gameObject, iTween.Hash("position", mStartPosition,"speed",1200f, "easetype", iTween.EaseType.linear, "oncomplete","SetAsInventoryChild", "oncompletetarget", gameObject));}
     }
}
     
}

public void OnEndDrag(PointerEventData eventData)
{
// The event system sends drop before end-drag, so any drop target's OnDrop has already read this
// field by the time it is cleared here.
mPickedObject=null;
if(mCanvasGroup==null)
		{mCanvasGroup=GetComponent<CanvasGroup>();}
		mCanvasGroup.blocksRaycasts=true;
if(lacherPossible){
      // A parent other than the start parent or MainPanel means a drop target has taken the item,
      // so it stays where it was dropped.
      if(transform.parent==mStartParent || transform.parent==mMainCanvasTransform){
      iTween.MoveTo (gameObject, iTween.Hash("position", mStartPosition,"speed",1200f, "easetype", iTween.EaseType.linear, "oncomplete","SetAsInventoryChild", "oncompletetarget", gameObject));}
      transform.localScale=new Vector3(1f,1f,0f);
      
      if (player){
      if(anim.GetInteger("mange")==1){anim.SetInteger("mange",0);}
      if(anim.GetInteger("mange")!=6){anim.SetInteger("mange",0);}// pour ne pas interrompre si l'action est deja en cours
      }
     }

// Runs whatever lacherPossible is; anim is used without a check here, so a player Animator must
// have been found in OnBeginDrag.
if(ItemEffect==1001){ // radio mise
      anim.SetBool("danse",false);
	GameObject.Find("Son_Radio").GetComponent<AudioSource>().volume=0;
	GameObject.Find("musique_cyclopass").GetComponent<AudioSource>().volume=1;
}
}


/// <summary>
/// Tween completion callback: puts the item back under the parent it was dragged from once the move
/// to mStartPosition ends.
/// </summary>
void SetAsInventoryChild()
{
transform.SetParent(mStartParent);
}

/// <summary>
/// Named as the completion callback of the tweens to the mouth. Picks the animation state and stat
/// deltas for the current species and effect code, then applies them through scene; an unmatched
/// code leaves all three deltas at 0 and mange unchanged. Example: cyclopass with effect 1 sets
/// mange 4 and calls changementHFM(0, 40, 10, 5).
/// </summary>
void eatthat()
{
float moinsperso = 0;
float hungerplus = 0;
float moistureplus = 0;

// Everything below, including consuming the item, happens only for codes under 1000.
if(ItemEffect<1000){
if(playerid == "cyclopass"){
if(ItemEffect==1)
{anim.SetInteger("mange",4);
moinsperso = 10;
hungerplus = 40;
moistureplus = 5;
}
if(ItemEffect==2)
{anim.SetInteger("mange",4);
moinsperso = 5;
hungerplus = 30;
moistureplus = 3;}
if(ItemEffect==3)
{anim.SetInteger("mange",4);
moinsperso = 5;
hungerplus = 20;
moistureplus = 3;}
// Codes 4 and 8 make cyclopass sick and pass -1 for two of the deltas; only code 997 clears the
// sick flag.
if(ItemEffect==4)
{anim.SetInteger("mange",6);
moinsperso = -1;
hungerplus = -1;
scene.IsSick();
anim.SetBool("sick",true);
moistureplus = 0;}
if(ItemEffect==5)
{anim.SetInteger("mange",5);
moinsperso = 1;
hungerplus =5;
moistureplus = 1;}
if(ItemEffect==6)
{anim.SetInteger("mange",4);
moinsperso = 4;
hungerplus = 10;
moistureplus = 1;}
if(ItemEffect==7)
{anim.SetInteger("mange",5);
moinsperso = 3;
hungerplus = 5;
moistureplus =0;}
if(ItemEffect==8)
{anim.SetInteger("mange",6);
moinsperso = -1;
hungerplus = -1;
scene.IsSick();
anim.SetBool("sick",true);
moistureplus = 0;}
if(ItemEffect==9)
{anim.SetInteger("mange",7);
moinsperso = 0;
hungerplus = 0;
moistureplus =0;}
if(ItemEffect==10)
{anim.SetInteger("mange",4); // bouge les bras
moinsperso = 3;
hungerplus = 0;
moistureplus = 1;}
if(ItemEffect==11)
{anim.SetInteger("mange",5);
moinsperso = 3;
hungerplus = 0;
moistureplus = 1;}
if(ItemEffect==997)
{anim.SetInteger("mange",7);
moinsperso = 1;
hungerplus = 1;
moistureplus = 0;
scene.IsCurred();
anim.SetBool("sick",false);}

// SetHeatTime is called before the deltas are applied, for every code that reaches this species
// branch.
scene.SetHeatTime();
scene.changementHFM(0,hungerplus,moinsperso,moistureplus);
}

//########################################les conditions de Kryzel#################################################
if(playerid == "kryzelyf"){
if(ItemEffect==1)
{anim.SetInteger("mange",4);
moinsperso = 4;
hungerplus = 10;
moistureplus = 1;}
if(ItemEffect==2)
{anim.SetInteger("mange",4);
moinsperso = 4;
hungerplus = 15;
moistureplus = 2;}
if(ItemEffect==3)
{anim.SetInteger("mange",4);
moinsperso = 4;
hungerplus = 10;
moistureplus = 1;}
if(ItemEffect==4)
{anim.SetInteger("mange",6);
moinsperso = -1;
hungerplus = -1;
scene.IsSick();
anim.SetBool("sick",true);
moistureplus = 0;}
if(ItemEffect==5)
{anim.SetInteger("mange",5);
moinsperso = 5;
hungerplus = 20;
moistureplus = 3;}
if(ItemEffect==6)
{ if(playerevol<2){
anim.SetInteger("mange",7);// quoi c'est ce truc ?
moinsperso = 0;
hungerplus = 0;
moistureplus =0;
}
else {
anim.SetInteger("mange",4);
moinsperso = 5;
hungerplus = 40;
moistureplus = 3;}
}
if(ItemEffect==7)
{if(playerevol < 2){
anim.SetInteger("mange",7);
moinsperso = 0;
hungerplus = 0;
moistureplus =0;
}
else {
anim.SetInteger("mange",4);
moinsperso = 4;
hungerplus = 20;
moistureplus = 2; }
}
if(ItemEffect==8)
{anim.SetInteger("mange",6);
moinsperso = -1;
hungerplus = -1;
scene.IsSick();
anim.SetBool("sick",true);
moistureplus = 0; }
if(ItemEffect==9)
{anim.SetInteger("mange",7);
moinsperso = 0;
hungerplus = 0;
moistureplus =0;}
if(ItemEffect==10)
{anim.SetInteger("mange",5);
moinsperso = 3;
hungerplus = 0;
moistureplus = 1;}
if(ItemEffect==11)
{if(playerevol<2){
anim.SetInteger("mange",4);
moinsperso = 5;
hungerplus = 40;
moistureplus = 3;}
else {
anim.SetInteger("mange",7);
moinsperso = 0;
hungerplus = 0;
moistureplus =0;}}
if(ItemEffect==998)
{anim.SetInteger("mange",7);
moinsperso = 1;
hungerplus = 1;
moistureplus = 0;
scene.IsCurred();
anim.SetBool("sick",false);}

scene.SetHeatTime();
scene.changementHFM(0,hungerplus,moinsperso,moistureplus);
}

//################################à les conditions de Narborok###################################################à
  if(playerid == "narborok"){
    // Narborok has its own table: code 1 makes it sick, while code 4, which sickens the other two
    // species, gives it the largest gain.
    if(ItemEffect==1)
{anim.SetInteger("mange",6);
moinsperso = -1;
hungerplus = -1;
scene.IsSick();
anim.SetBool("sick",true);
moistureplus = 0; }
if(ItemEffect==2)
{anim.SetInteger("mange",5);
moinsperso = 2;
hungerplus = 5;
moistureplus = 1;}
if(ItemEffect==3)
{anim.SetInteger("mange",5);
moinsperso = 3;
hungerplus = 10;
moistureplus = 1;}
if(ItemEffect==4)
{anim.SetInteger("mange",4);
moinsperso = 10;
hungerplus = 40;
moistureplus = 5;}
if(ItemEffect==5)
{anim.SetInteger("mange",4);
moinsperso = 5;
hungerplus = 25;
moistureplus = 3;}
if(ItemEffect==6)
{anim.SetInteger("mange",5);
moinsperso = 0;
hungerplus = 3;
moistureplus = 0;}
if(ItemEffect==7)
{anim.SetInteger("mange",5);
moinsperso = 0;
hungerplus = 2;
moistureplus = 0;}
if(ItemEffect==8)
{anim.SetInteger("mange",6);
moinsperso = -1;
hungerplus = -1;
scene.IsSick();
anim.SetBool("sick",true);
moistureplus = 0; }
if(ItemEffect==9)
{anim.SetInteger("mange",4); // momerie
moinsperso = 20;
hungerplus = 20;
moistureplus =4;}
if(ItemEffect==10)
{anim.SetInteger("mange",7);
moinsperso = 3;
hungerplus = 0;
moistureplus = 1;}
if(ItemEffect==11)
{anim.SetInteger("mange",7);
moinsperso = 0;
hungerplus = 0;
moistureplus =0;}
if(ItemEffect==999)
{anim.SetInteger("mange",7);
moinsperso = 1;
hungerplus = 1;
moistureplus = 0;
scene.IsCurred();
anim.SetBool("sick",false);}

scene.SetHeatTime();
scene.changementHFM(0,hungerplus,moinsperso,moistureplus);}

// Destroy takes effect at the end of the frame, so the inventory bookkeeping below still runs.
Destroy (gameObject);

LogUtils.LogDebug("InventoryDragDrop", "Item id: " + objet.id);
// Removes one unit of the preset's id through InventoryManager and logs the returned value.
LogUtils.LogDebug(InventoryManager.Instance.RemoveFromInventory(objet.id,1).ToString());
int i= mStartParent.childCount-1;
// Writes childCount minus one into the first Text under the start parent; when only one child
// remains, the whole start parent is destroyed.
mStartParent.transform.GetComponentInChildren<UnityEngine.UI.Text>().text=i.ToString();
if(mStartParent.childCount==1){
Destroy (mStartParent.gameObject);
}
}
}
}
