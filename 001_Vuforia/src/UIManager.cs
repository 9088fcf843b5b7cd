using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the options menu when the options button is clicked.
/// </summary>
public class UIManager : MonoBehaviour {
	
	public Button	optionsButton;
	
	public GameObject optionsMenu;

	// Use this for initialization
	void Start () {
		
		optionsButton.onClick.AddListener(() => {OpenOptionsMenu(); }); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OpenOptionsMenu ()
	{
		optionsMenu.SetActive(true);
	}
}
