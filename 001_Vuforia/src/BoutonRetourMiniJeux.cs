/*
 * Hooks the attached Button so that it loads Level through LoadingManager, and can hide itself
 * when that level is already current.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoutonRetourMiniJeux : MonoBehaviour
{

    public LoadingManager.Level Level;

	[SerializeField]
	private bool autoDisable;

    /// <summary>
    /// Deactivating the object here also holds back Start, so no listener is added while it stays
    /// hidden.
    /// </summary>
    private void Awake()
    {
		if (autoDisable)
		{
			var curLvl = LoadingManager.Instance.currentLevel;
			if (curLvl == Level)
				gameObject.SetActive(false);
		}
    }

    // Use this for initialization
    void Start()
    {
        Button btn = GetComponent<Button>();

        if (btn != null)
        {
			btn.onClick.AddListener(() => { LoadingManager.Instance.LoadLevel(Level); });
        }
    }

}
