/*
 * Drives a touch-controlled horizontal camera over a panorama. `Update` runs a three-state
 * machine. IDLE applies inertia and watches the first touch. PAN drags the camera so the world
 * point under the finger stays under it, and records the release time for inertia. TAP raycasts
 * the UI at the touch start. If the hit belongs to a `PanoramaLevelSelector`, it either raises
 * `onLevelLocked` or loads that level while tweening the camera onto the button and zooming in.
 * Every move is clamped to the span of `mainRenderers`.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PanoramaCameraController : MonoBehaviour
{
    /// <summary>
    /// `occupied` is false when the level's conditions fail and true when the level is occupied.
    /// </summary>
    public delegate void OnLevelLockedDelegate (LoadingManager.Level level, bool occupied);
    public static event OnLevelLockedDelegate onLevelLocked;
    private enum State { IDLE, TAP, PAN }

    /// <summary>
    /// Minimum finger movement in one frame, in pixels, before a drag counts as a pan.
    /// </summary>
    [SerializeField] [Range(0, 10)] private float panThreshold = 3;
    [SerializeField] private float moveToTime = 0.8f;
    [SerializeField] private float zoomLerpTime = 1.5f;
    /// <summary>
    /// Weight kept from the previous velocity each pan frame; higher values smooth the estimate
    /// more.
    /// </summary>
    [SerializeField] private float inertiaReducFactor = 0.9f;
    /// <summary>
    /// Seconds the release velocity takes to decay to zero.
    /// </summary>
    [SerializeField] private float inertiaDuration = 0.95f;
    [SerializeField] private SpriteRenderer[] mainRenderers;

    private State mCurrentState;
    private Vector2 mMouseOrigin, mOriginWorld;
    private Vector3 mMove, mCurrentPos;
    private Ray mRay;
    private RaycastHit2D mHit;
    private float timeTouchPhaseEnded;
    private float scrollVelocity;
    private bool canInteract = true;
    /// <summary>
    /// x holds the lowest allowed camera x and y the highest.
    /// </summary>
    private Vector2 mClampX;

    // DELEGATES ===================================================================================

    void OnLevelLocked (LoadingManager.Level level, bool occupied)
    {
        // Guards against raising the event when nothing has subscribed.
        if (onLevelLocked != null)
            onLevelLocked(level, occupied);
    }

    // METHODS =====================================================================================

    void Start ()
    {
        float height = Camera.main.orthographicSize;
        // Half the visible width in world units, derived from the orthographic half-height and the
        // screen aspect ratio.
        float width = height * Screen.width / Screen.height;

        for (int i = 0; i < mainRenderers.Length; i++)
        {
            mClampX.x += mainRenderers[i].bounds.extents.x;
            mClampX.y += mainRenderers[i].bounds.extents.x;
        }

        // The summed half-widths give the clamp range. For example, two sprites with extents 10
        // and a half view width of 5 give [-15, 15].
        mClampX.x = width - mClampX.x;
        mClampX.y -= width;

        // Prepares this object for the `iTween.ValueTo` calls in `GetPickedObject`.
        iTween.Init(gameObject);
    }

    void Update()
    {
        switch (mCurrentState)
        {
            case State.IDLE:

                ApplyCameraInertia();

                // Detect a first touch from any finger.
                if (canInteract && Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);

                    // We want the first touch.
                    if (touch.phase == TouchPhase.Began)
                    {
                        // A new touch stops any leftover inertia.
                        scrollVelocity = 0;
                        mMouseOrigin = touch.position;
                        mOriginWorld = Camera.main.ScreenToWorldPoint(mMouseOrigin);
                    }

                    // If it's a tap, set the mode to TAP.
                    if (touch.phase == TouchPhase.Ended && touch.tapCount == 1)
                        mCurrentState = State.TAP;
                    // If it's a swipe, set the mode to PAN.
                    else if (touch.phase == TouchPhase.Moved && touch.deltaPosition.magnitude >= panThreshold)
                    {
                        // The pan restarts from the current finger position, so the threshold
                        // distance does not make the camera jump.
                        mMouseOrigin = touch.position;
                        mOriginWorld = Camera.main.ScreenToWorldPoint(mMouseOrigin);
                        mCurrentState = State.PAN;
                    }
                }
                break;

            case State.TAP:
                
                // The TAP state runs on the frame after the tap ended and always returns to IDLE.
                GameObject selectedObject = RaycastFirstObject();
                if (selectedObject != null)
                {
                    GetPickedObject(selectedObject);
                }

                // Set the mode back to IDLE.
                mCurrentState = State.IDLE;

                break;

            case State.PAN:

                // If no touch remains, set the mode back to IDLE.
                if (Input.touchCount == 0)
                    mCurrentState = State.IDLE;
                else
                {
                    Touch touch = Input.GetTouch(0);
                    PanCamera(touch.position);

                    // If it's over, set the mode back to IDLE and remember the end time.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        // The release time is the start of the inertia decay in
                        // `ApplyCameraInertia`.
                        timeTouchPhaseEnded = Time.time;
                        mCurrentState = State.IDLE;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Raycasts every EventSystem raycaster at the touch origin and returns the first of the sorted
    /// results, or null if nothing was hit.
    /// </summary>
    GameObject RaycastFirstObject()
    {
        GameObject pickedObject = null;

        var pointer = new PointerEventData(EventSystem.current);
        pointer.position = mMouseOrigin;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, raycastResults);

        if (raycastResults.Count > 0)
        {
            pickedObject = raycastResults[0].gameObject;
            LogUtils.LogDebug("PanoramaCameraController", "GAMEOBJECT: " + pickedObject.name);
        }

        return pickedObject;
    }

    void ApplyCameraInertia()
    {
        if (scrollVelocity != 0.0f)
        {
            // Fraction of the inertia duration that has elapsed since release.
            float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;

            // Lerp clamps t to 1, so speed falls linearly to 0. For example, a velocity of 6 is 3
            // units/s at 0.475 s with a duration of 0.95.
            float frameVelocity = Mathf.Lerp (scrollVelocity, 0, t);

            // We don't want to reach 0 and only reach epsilon in inertiaDuration sec.
            if (t >= 1)
                scrollVelocity = 0;

            transform.Translate(frameVelocity * Time.deltaTime, 0, 0);
        }

        // The clamp runs every idle frame, even with no inertia, so tweens and drift cannot leave
        // the range.
        ClampCameraPosition ();
    }

    void ClampCameraPosition()
    {
        mCurrentPos = transform.position;
        transform.position = new Vector3 (Mathf.Clamp (mCurrentPos.x, mClampX.x, mClampX.y), mCurrentPos.y, mCurrentPos.z);
    }

    void PanCamera(Vector3 touchPosition)
    {
        // Finger's world x measured relative to the camera.
        float posX = Camera.main.ScreenToWorldPoint(touchPosition).x - transform.position.x;

        // Keeps the world point grabbed at pan start under the finger. With an origin of 2 and a
        // finger offset of 3, the camera goes to -1, and the finger maps back to 2.
        transform.position = new Vector3 (mOriginWorld.x - posX, transform.position.y, transform.position.z);

        // Exponential smoothing of Camera.main's x velocity. With a factor of 0.9, each frame
        // keeps 90% of the old estimate and adds 10% of the current one.
        scrollVelocity = (1.0f - inertiaReducFactor) * Camera.main.velocity.x + inertiaReducFactor * scrollVelocity;

        ClampCameraPosition ();
    }

    /// <summary>
    /// Decides whether a tapped UI object opens a level. `canInteract` stays false while a level
    /// loads, and is restored only when nothing is loaded.
    /// </summary>
    void GetPickedObject(GameObject pickedObject)
    {
        bool frameLogic = true;

        // The GameObject gotten is the text, we need his parent for the script and the name.
        GameObject panoramaButton = pickedObject.transform.parent.gameObject;
        PanoramaLevelSelector panoramaButtonComponent = panoramaButton.GetComponent<PanoramaLevelSelector>();

        if (panoramaButtonComponent != null)
        {
            canInteract = false;

            if (System.Enum.IsDefined(typeof(LoadingManager.Level), panoramaButtonComponent.GetLevel()))
            {
                // A level with unmet conditions is reported as locked with occupied false.
                if (panoramaButtonComponent.HasConditions() && !panoramaButtonComponent.VerifyConditions())
                {
                    frameLogic = false;
                    OnLevelLocked(panoramaButtonComponent.GetLevel(), false);
                }
                else
                {
                    switch (panoramaButtonComponent.GetLevel())
                    {
                        // Only these four levels can be blocked by occupancy; occupied ones are
                        // reported with occupied true.
                        case LoadingManager.Level.GROTTE:
                        case LoadingManager.Level.ARBRE:
                        case LoadingManager.Level.CHEMIN:
                        case LoadingManager.Level.ILE:
                            if (panoramaButtonComponent.IsOccupied())
                            {
                                frameLogic = false;
                                OnLevelLocked(panoramaButtonComponent.GetLevel(), true);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        else
            frameLogic = false;

        if (frameLogic)
        {
            canInteract = false;

            // Load a level
            LoadingManager.Instance.LoadLevel(panoramaButtonComponent.GetLevel());

            // Move the camera onto the button
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", transform.position,
                "to", panoramaButton.transform.position,
                "onupdate", "MoveTo",
                "time", moveToTime));

            // Zoom the camera
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", Camera.main.orthographicSize,
                "to", 1.0f,
                "onupdate", "Zoom",
                "time", zoomLerpTime));

        }
        else
        {
            // unlock, can interact again.
            canInteract = true;
        }
    }
    /// <summary>
    /// Update callback for the zoom tween.
    /// </summary>
    void Zoom(float cameraSize)
    {
        Camera.main.orthographicSize = cameraSize;
    }

    /// <summary>
    /// Update callback for the move tween; it keeps the camera's z and clamps the position, so a
    /// button near an edge may not end up centered.
    /// </summary>
    void MoveTo(Vector3 pos)
    {
        transform.position = new Vector3 (pos.x, pos.y, transform.position.z);

        ClampCameraPosition();
    }
}
