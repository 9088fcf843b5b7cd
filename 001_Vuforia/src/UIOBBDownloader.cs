/*
 * Prompt panel asking whether to download the expansion files. Yes starts the download, and No
 * quits the app. It listens to the downloader's static events only while enabled: "required" sets
 * the animator's show flag, and "available" hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOBBDownloader : MonoBehaviour
{
    [SerializeField]
    private Button yesButton;

    [SerializeField]
    private Button noButton;

    private Animator mAnimator;

	void Awake ()
	{
	    // There is no return here, so the listeners below are still added.
	    if (!GooglePlayDownloader.RunningOnAndroid ()) {
	        gameObject.SetActive(false);
	    }
        
	    mAnimator = GetComponent<Animator>();

	    if (yesButton)
	    {
	        yesButton.onClick.AddListener(() => AndroidExpansionFilesDownloader.DownloadOBBFiles());
	    }

	    if (noButton)
	    {
	        noButton.onClick.AddListener(() =>
	        {
	            Application.Quit();
	        });
	    }
	}

    /// <summary>
    /// The downloader raises its events once, from Start, so a panel enabled after that never
    /// receives them.
    /// </summary>
    void OnEnable()
    {
        AndroidExpansionFilesDownloader.onOBBRequired += HandleOnOBBRequired;
        AndroidExpansionFilesDownloader.onOBBAvailable += HandleOnOBBAvailable;
    }

    void OnDisable()
    {
        // Unsubscribing stops the static events from keeping a reference to a disabled or
        // destroyed panel.
        AndroidExpansionFilesDownloader.onOBBRequired -= HandleOnOBBRequired;
        AndroidExpansionFilesDownloader.onOBBAvailable -= HandleOnOBBAvailable;
    }

    void HandleOnOBBRequired()
    {
        if(mAnimator)
           mAnimator.SetBool("show", true);
    }

    void HandleOnOBBAvailable()
    {
        // Deactivating runs OnDisable, which removes both subscriptions.
        gameObject.SetActive(false);
    }
}
