/*
 * Pans and pinch-zooms a map object and keeps it inside bounds that depend on the screen size and
 * the map's current scale. Every frame, Update runs a one-time Init that centres the map on the
 * current level and places the marker, then CheckDraging. CheckDraging raycasts the pointer, drags
 * only when the hit is the map or a "Level_" object, handles two-finger scaling between 0.5 and 1,
 * and either moves the map with a soft overshoot or tweens it back inside the bounds. The bound
 * properties read transform.localScale, so they change as the map zooms.
 */
using UnityEngine;
using System;

public class GUIDragMap : MonoBehaviour {
    public Transform Panel_Level;
    public Transform Animation_Current;

    /// <summary>
    /// Makes Init's centring run only on the first Update.
    /// </summary>
    private bool mInit;
    /// <summary>
    /// True for the 0.2 s a spring-back tween runs, so ResetPosition2 does not start a new tween
    /// every frame.
    /// </summary>
    private bool mIsResetting;
    private Vector3 mPrePosition;

	/// <summary>
	/// Finger id taken when a touch drag starts; a different first finger later ends the drag.
	/// </summary>
	private int mTouchID = -1;
	private bool mIsDraging;
    private bool mIsScaling;
    /// <summary>
    /// Pointer minus map position at drag start, in parent space, so the grabbed point stays under
    /// the pointer.
    /// </summary>
    private Vector2 mDragOffset;
	private Vector3 mStartPosition;
	private Vector3 mMousePosition = Vector3.zero;

    private Vector2 mTouch_1 = Vector2.zero;
    private Vector2 mTouch_2 = Vector2.zero;
    /// <summary>
    /// Pinch midpoint, map position and scale are all captured once at pinch start; the whole pinch
    /// is computed against them rather than frame to frame.
    /// </summary>
    private Vector2 mScalePoint = Vector2.zero;
    private Vector3 mScaleMapPoint = Vector2.zero;
    private float mCurrentScale = 1.0f;

    /// <summary>
    /// Finger distance at pinch start, the divisor for the scale ratio.
    /// </summary>
    private float mTouchPich;
    public Camera mCamera = null;


    void Start() {
        mPrePosition = transform.localPosition;
    }

    /// <summary>
    /// Negating the level button's local position puts that button at the parent's origin while the
    /// map's scale is 1; ResetPosition then snaps it inside the bounds without a tween. If the
    /// child is missing, nothing moves, but mInit is still set.
    /// </summary>
    void Init() {
        if (!mInit) {
            mInit = true;
            GameDataCenter.mInstance.mLevelSelect = "Level_" + GameDataCenter.mInstance.mData.mCurrentLevel.ToString();
            Transform lvl = Panel_Level.FindChild("Level_" + GameDataCenter.mInstance.mData.mCurrentLevel.ToString());
            if (lvl) {
                transform.localPosition = new Vector3(-lvl.localPosition.x, -lvl.localPosition.y, transform.localPosition.z);
                Animation_Current.localPosition = lvl.localPosition + new Vector3(0,0,-150);
                ResetPosition();
            }
        }
    }

    /// <summary>
    /// An unknown name leaves the marker where it is.
    /// </summary>
    public void SetSelectAnimation(String showName) {
        Transform lvl = Panel_Level.FindChild(showName);
        if (lvl) {
            Animation_Current.localPosition = lvl.localPosition + new Vector3(0, 0, -150);
        }
    }

    /// <summary>
    /// Clamps instantly: Min then Max, so with mMaxX 660, x 800 becomes 660. If min exceeds max,
    /// the min bound wins.
    /// </summary>
    void ResetPosition() {
        Vector3 position = transform.localPosition;
        float x = Mathf.Max(Mathf.Min(position.x, mMaxX), mMinX);
        float y = Mathf.Max(Mathf.Min(position.y, mMaxY), mMinY);
        transform.localPosition = new Vector3(x, y, position.z);
    }

    /// <summary>
    /// While a tween runs, further calls do nothing even if the map is out of bounds. It runs on
    /// every non-drag frame, so an in-bounds map also gets a 0.2 s tween to its own position.
    /// </summary>
    void ResetPosition2() {
        Vector3 position = transform.localPosition;
        float x = Mathf.Max(Mathf.Min(position.x, mMaxX), mMinX);
        float y = Mathf.Max(Mathf.Min(position.y, mMaxY), mMinY);
        if (!mIsResetting) {
            TweenPosition.Begin(gameObject, 0.2f, new Vector3(x, y, transform.localPosition.z));
            mIsResetting = true;
            Invoke("SetEnd", 0.2f);
        }
    }

    void SetEnd() {
        mIsResetting = false;
    }

    /// <summary>
    /// Init must run before CheckDraging, so the first drag starts from the centred position.
    /// </summary>
    void Update() {
        Init();

        if (Input.GetMouseButtonDown(0)) {
            if (UICamera.currentTouch != null) {
                Debug.Log(UICamera.currentTouch.current.name);
            }

        }


        CheckDraging();
        mPrePosition = transform.localPosition;
    }

    /// <summary>
    /// Converts a screen point through mCamera into the map parent's local space, so drag and pinch
    /// maths ignore the map's own scale and offset; mCamera defaults to null and must be assigned.
    /// </summary>
    Vector3 GetPosition(Vector2 position) {
        Vector3 world = mCamera.ScreenToWorldPoint(position);
        Vector3 local = transform.parent.InverseTransformPoint(world);
        return local;
    }

    bool IsTouchSelf() {
        return false;
    }

    /// <summary>
    /// Example with scale 1 and mAutoWidth 960: mMinX = 480 - 1140 = -660 and mMaxX = 660; at scale
    /// 0.5 the range shrinks to -90..90.
    /// </summary>
    private float mMinX {
        get {
            return ((AutoScale.mAutoWidth) / 2 - 1140 * transform.localScale.x);
        }
    }

    private float mMaxX {
        get {
            return (1140 * transform.localScale.x - (AutoScale.mAutoWidth) / 2);
        }
    }

    private float mMaxY {
        get {
            return (770 * transform.localScale.x - (AutoScale.mAutoHeight) / 2);
        }
    }

    private float mMinY {
        get {
            // The lower Y bound sits 150 below the mirror of mMaxY.
            return (AutoScale.mAutoHeight) / 2 - 770 * transform.localScale.x  - 150;
        }
    }

    /// <summary>
    /// A missed raycast, or a hit on any other object, cancels the drag and returns early. That
    /// frame then skips the pinch and spring-back steps.
    /// </summary>
    void CheckDraging() {
        Vector2 touchPos = Vector2.zero;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Input.touches.Length > 0) {
                RaycastHit hit;
                Ray ray = mCamera.ScreenPointToRay(Input.touches[0].position);
                if (Physics.Raycast(ray, out hit, 10000.0f)) {
                    if (hit.collider.gameObject == this.gameObject || hit.collider.gameObject.name.StartsWith("Level_")) {
                    } else {
						mIsDraging = false;
						return;
					}
				} else {
					mIsDraging = false;
					return;
				}
                Vector3 position = GetPosition(Input.touches[0].position);
                mMousePosition = position;
                // On the first frame of a touch, this takes the finger id, the offset and the
                // start position.
                if (!mIsDraging) {
                    mTouchID = Input.touches[0].fingerId;
                    mIsDraging = true;
                    mDragOffset = new Vector2(position.x - transform.localPosition.x, position.y - transform.localPosition.y);
                    mStartPosition = transform.localPosition;
                } else {
                    if (mTouchID != Input.touches[0].fingerId) {
                        mIsDraging = false;
                        return;
                    }
                }
            } else {
                mIsDraging = false;
            }

        } else {
            if (Input.GetMouseButton(0)) {
                RaycastHit hit;
                Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 10000.0f)) {
                    if (hit.collider.gameObject == this.gameObject || hit.collider.gameObject.name.StartsWith("Level_")) {
                    } else {
						mIsDraging = false;
						return;
					}
				} else {
					mIsDraging = false;
					return;
				}
                Vector3 position = GetPosition(Input.mousePosition);
                mMousePosition = position;
                if (!mIsDraging) {
                    mIsDraging = true;
                    mDragOffset = new Vector2(position.x - transform.localPosition.x, position.y - transform.localPosition.y);
                    mStartPosition = transform.localPosition;
                }
            } else {
                mIsDraging = false;
            }
        }

        // The pinch state is captured only on the frame the second finger arrives.
        if (Input.touches.Length >= 2) {
            if (!mIsScaling) {
                mTouch_1 = Input.touches[0].position;
                mTouch_2 = Input.touches[1].position;
                mIsScaling = true;
                mTouchPich = Vector2.Distance(mTouch_1, mTouch_2);
                mScalePoint = GetPosition(Vector2.Lerp(mTouch_1, mTouch_2, 0.5f));
                mCurrentScale = transform.localScale.x;
                mScaleMapPoint = transform.localPosition;
            }
        } else {
            mIsScaling = false;
        }


        if (mIsScaling) {
            float pich2 = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            // Example: start scale 1 and start distance 200. A distance of 100 gives 0.5; a
            // distance of 400 gives 2, which is clamped to 1.
            float scale = Mathf.Min(Mathf.Max(mCurrentScale * pich2 / mTouchPich, 0.5f), 1.0f);

            transform.localScale = new Vector3(scale, scale, 1);


            Vector2 position;
            position = new Vector2();
            // Scales the map about the pinch midpoint in the map's parent space: e.g. midpoint 100,
            // map at 0, scale halving gives 100 - 100 * 0.5 = 50.
            position.x = mScalePoint.x - (mScalePoint.x - mScaleMapPoint.x) * (scale / mCurrentScale);
            position.y = mScalePoint.y - (mScalePoint.y - mScaleMapPoint.y) * (scale / mCurrentScale);

            // The z position is forced to 0 while scaling.
            transform.localPosition = new Vector3(position.x, position.y, 0);
            // The pinch owns the map; the drag starts afresh from here once a finger lifts.
            mIsDraging = false;
        }

        // Because a pinch clears mIsDraging, the spring-back below also runs during a pinch.
        if (mIsDraging) {
            Vector3 position = mMousePosition - new Vector3(mDragOffset.x, mDragOffset.y, 0);
            float x = position.x;
            float y = position.y;
            // Past a bound, only a sixth of the overshoot applies: with mMaxX 660 and a target of
            // 720, x becomes 660 + 60 / 6 = 670.
            if (x < mMinX) {
                x = mMinX - (mMinX - x) / 6.0f;
            }
            if (x > mMaxX) {
                x = mMaxX + (x - mMaxX) / 6.0f;
            }
            if (y < mMinY) {
                y = mMinY - (mMinY - y) / 6.0f;
            }
            if (y > mMaxY) {
                y = mMaxY + (y - mMaxY) / 6.0f;
            }
            transform.localPosition = new Vector3(x, y, position.z);
        } else {
            // After release, tweens any overshoot back inside the bounds.
            ResetPosition2();
        }
    }
}
