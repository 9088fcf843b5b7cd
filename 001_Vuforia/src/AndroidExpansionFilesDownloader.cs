/*
 * On Android, checks once at start whether both the main and patch expansion (OBB) files are on
 * the device and raises one of two static events. Other components subscribe to these events, so
 * they must attach before this object's Start runs. On any other platform, Awake deactivates the
 * object so Start never runs and neither event fires. DownloadOBBFiles hands the fetch request to
 * GooglePlayDownloader.
 */
using UnityEngine;

public class AndroidExpansionFilesDownloader : MonoBehaviour
{
    public delegate void OnOBBRequiredDelegate();
    public static event OnOBBRequiredDelegate onOBBRequired;

    public delegate void OnOBBAvailableDelegate();
    public static event OnOBBAvailableDelegate onOBBAvailable;

    private void OnOBBRequiredCallback()
    {
        // With no subscribers the event is null, and the raise is skipped.
        if (onOBBRequired != null)
        {
            onOBBRequired.Invoke();
        }
    }

    private void OnOBBAvailableCallback()
    {
        if (onOBBAvailable != null)
        {
            onOBBAvailable.Invoke();
        }
    }

    void Awake()
    {
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            // Unity does not call Start on an inactive object, so this also skips the OBB check.
            gameObject.SetActive(false);
            return;
        }
    }

    void Start()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath != null)
        {
            string mainPath = GooglePlayDownloader.GetOBBPath(GooglePlayDownloader.OBBType.MAIN, expPath);
            string patchPath = GooglePlayDownloader.GetOBBPath(GooglePlayDownloader.OBBType.PATCH, expPath);

            // If either file is missing, the files count as required; only both present counts as
            // available.
            if (mainPath == null || patchPath == null)
            {
                OnOBBRequiredCallback();
                LogUtils.LogDebug("AndroidExpansionFileDownloader", "OBB files needs to be downloaded.");
            }
            else
            {
                OnOBBAvailableCallback();
                LogUtils.LogDebug("AndroidExpansionFileDownloader", "OBB files are available on device.");
            }
        }
        else
        {
            // With no storage path, neither event is raised, so listeners stay in their current
            // state.
            LogUtils.LogError("AndroidExpansionFileDownloader", "External storage is not available.");
        }
    }

    public static void DownloadOBBFiles()
    {
        GooglePlayDownloader.FetchOBB();
    }
}
