/*
 * Shrinks and lifts its own GameObject while GameManager reports ads enabled, and restores it when
 * ads are turned off. Init runs once, from whichever of OnEnable or Start comes first. It records
 * the original scale, picks a factor from the screen aspect ratio and subscribes to OnAdChanged.
 * CheckAdAndScaleIfNeed then moves between two states, and OnDestroy removes the subscription.
 */
using UnityEngine;
using JalleTra;

public class UISizeWithAdController : MonoBehaviour {
    [SerializeField]
    private Vector3 scaleVector = new Vector3(0.9f, 0.9f, 0.9f);

    [SerializeField]
    private float scaleDY = 50;
    private float scaleFactor = 1;

    private float scaleProportion1 = 1.3f;
    private float scaleProportion2 = 1.5f;
    private float scaleProportion3 = 1.6f;
    private float scaleProportion4 = 1.7f;

    private ObjectScaleState scaleState;
    private GameObject scaleObject;
    private Vector3 baseScale;
    private bool wasInit;

    GameManager manager;

    enum ObjectScaleState {
        state_NotScaled = 0,
        state_Scaled = 1
    }

    // Use this for initialization
    void Start() {
        Init();
    }

    void OnDestroy() {
        if (manager != null && !manager.Equals(null)) {
            manager.OnAdChanged -= CheckAdAndScaleIfNeed;
        }
    }

    void OnEnable() {
        Init();
        CheckAdAndScaleIfNeed();
    }

    void Init() {
        // Both Start and OnEnable call Init, and this guard keeps it to one run. Without it the
        // handler would be subscribed twice and baseScale could record an already scaled value.
        if (wasInit) { return; }

        scaleObject = gameObject;
        manager = GameManager.Instance;
        baseScale = scaleObject.transform.localScale;
        scaleState = ObjectScaleState.state_NotScaled;
        SetScreenProportions();

        manager.OnAdChanged += CheckAdAndScaleIfNeed;
        wasInit = true;
    }

    void CheckAdAndScaleIfNeed() {
        // The state check keeps repeated ad events from compounding. The upward offset is added
        // once and removed only if it was added.
        if (manager.bIsAdsEnabled && scaleState == ObjectScaleState.state_NotScaled) {
            scaleObject.transform.localScale = scaleVector * scaleFactor;
            // Example with the defaults and a factor of 1.2: the scale becomes 0.9 × 1.2 = 1.08 on
            // each axis, and the object moves up 50 × 1.2 = 60 units.
            scaleObject.transform.localPosition += Vector3.up * scaleDY * scaleFactor;
            scaleState = ObjectScaleState.state_Scaled;
        } else if (!manager.bIsAdsEnabled && scaleState == ObjectScaleState.state_Scaled) {
            Debug.Log("Check SCALE !!!");
            scaleObject.transform.localPosition += Vector3.down * scaleDY * scaleFactor;
            // Restores the recorded original scale instead of undoing the multiplication.
            scaleObject.transform.localScale = baseScale;
            scaleState = ObjectScaleState.state_NotScaled;
        }
    }

    void SetScreenProportions() {
        float ratio = (float)Screen.width / (float)Screen.height;

        // Checked in order, and the first band within 0.08 wins, so the overlapping 1.5 and 1.6
        // bands resolve to 1.15. Example: 1920x1080 gives 1.78, which is within 0.08 only of 1.7,
        // so the factor is 1.0. A ratio outside every band leaves the factor at 1.
        if (Mathf.Abs(ratio - scaleProportion1) <= 0.08f) {
            scaleFactor = 1.2f;
        } else if (Mathf.Abs(ratio - scaleProportion2) <= 0.08f) {
            scaleFactor = 1.15f;
        } else if (Mathf.Abs(ratio - scaleProportion3) <= 0.08f) {
            scaleFactor = 1.05f;
        } else if (Mathf.Abs(ratio - scaleProportion4) <= 0.08f) {
            scaleFactor = 1.0f;
        }
    }
}
