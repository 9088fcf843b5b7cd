/*
 * Loads the configured Level through LoadingManager; with rappeler set, Action instead raises the
 * shared scene.rappel flag.
 */
using UnityEngine;

public class BoutonRetour : MonoBehaviour
{
	public LoadingManager.Level Level;
    public bool rappeler;

    private bool clickable = true;
    public void OpenScene()
    {
		LoadingManager.Instance.LoadLevel(Level, true);
    }

    public void Action()
    {
        if(!rappeler)
        {
            LoadingManager.Instance.LoadLevel(Level, true);
        }else
        {
            // clickable is never reset here, so this button raises the flag at most once.
            if(!scene.rappel&&clickable)
            {
                scene.rappel = true;
                clickable = false;
            }
            
        }
        
        
    }
}
