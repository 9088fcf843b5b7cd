/*
 * Pans a scene camera horizontally by touch, using the same IDLE/TAP/PAN state machine. A drag
 * moves the camera by the finger's frame-to-frame movement as a fraction of the screen width times
 * `panSpeed`. After release, the last step decays every frame for inertia. The position is clamped
 * to ±`mClampX`, worked out from the main sprite's half-width and the screen's half-width. A tap
 * does a Physics2D point raycast against `pickableLayerMask` and stores the result in `mHit`.
 */
using UnityEngine;

public class SceneCameraController : MonoBehaviour
{
    private enum State { IDLE, TAP, PAN }

    [SerializeField] private GameObject inventoryRect;
    [SerializeField] private LayerMask pickableLayerMask;
    [SerializeField] private float panSpeed = 30f;
    [SerializeField] private float panLerp = 5f;
    [SerializeField] private SpriteRenderer mainRenderer;

    private State mCurrentState;
    private Vector2 mMouseOrigin;
    private Vector3 mMove, mCurrentPos;
    private Ray mRay;
    private RaycastHit2D mHit;
    private float mScreenWorldWidth;
    private float mClampX;
    private bool canInteract = true;

    void Start ()
    {
        // World x of the screen's right edge; this is the half view width when the camera starts
        // at x = 0.
        mScreenWorldWidth = Camera.main.ScreenToWorldPoint (new Vector2 (Screen.width, Screen.height)).x;
        mScreenWorldWidth = Mathf.Abs (mScreenWorldWidth);

        // For example, a sprite extent of 12 and a half view width of 5 let the camera move
        // between -7 and 7.
        mClampX = mainRenderer.bounds.extents.x - mScreenWorldWidth;

        iTween.Init ( gameObject );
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
                        mMouseOrigin = touch.position;

                    // If it's a tap, set the mode to TAP.
                    if (touch.phase == TouchPhase.Ended && touch.tapCount == 1)
                        mCurrentState = State.TAP;
                    // If it's a swipe, set the mode to PAN.
                    else if (touch.phase == TouchPhase.Moved)
                        mCurrentState = State.PAN;
                }
                break;

            case State.TAP:
                    
                Vector2 origin = Camera.main.ScreenToWorldPoint(mMouseOrigin);
                // A zero direction with infinite distance turns this into a point test at the
                // touch origin, limited to the pickable layers.
                mHit = Physics2D.Raycast(origin, Vector2.zero, Mathf.Infinity, pickableLayerMask);

                mCurrentState = State.IDLE;
                break;

            case State.PAN:

                // If no touch remains, set the mode back to IDLE.
                if (Input.touchCount == 0)
                    mCurrentState = State.IDLE;
                else
                {
                    Touch touch = Input.GetTouch(0);

                    // Compute how far the touch moved during this frame.
                    float dx = Camera.main.ScreenToViewportPoint(touch.position - mMouseOrigin).x;
                    mMove = new Vector2(-dx * panSpeed, 0);
                    transform.Translate(mMove, Space.World);
                    ClampCameraPosition();

                    // Remember the position
                    mMouseOrigin = touch.position;

                    // If it's over, set the mode back to IDLE.
                    if (touch.phase == TouchPhase.Ended)
                        mCurrentState = State.IDLE;
                }
                break;
        }
    }

    void ApplyCameraInertia()
    {
        // `mMove` still holds the last pan step and shrinks each frame. At 60 fps with `panLerp`
        // 5, about 92% is kept per frame.
        mMove = Vector3.Lerp(mMove, Vector3.zero, Time.deltaTime * panLerp);
        transform.Translate(mMove, Space.World);
        ClampCameraPosition();
    }

    void ClampCameraPosition()
    {
        mCurrentPos = transform.position;
        // The clamp is symmetric around x = 0.
        transform.position = new Vector3 (Mathf.Clamp (mCurrentPos.x, -mClampX, mClampX), mCurrentPos.y, mCurrentPos.z);
    }
}
