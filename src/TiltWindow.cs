/*
 * Tilts this object a few degrees toward the mouse pointer, relative to its starting local
 * rotation, and eases toward the new angle each frame.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
    public Vector2 range = new Vector2(5f, 3f);

    Transform mTrans;
    Quaternion mStart;
    Vector2 mRot = Vector2.zero;

    void Start()
    {
        mTrans = transform;
        mStart = mTrans.localRotation;
    }

    void Update()
    {
        Vector3 mp = Input.mousePosition;

        float x = Screen.width * 0.5f;
        float y = Screen.height * 0.5f;

        // The pointer's offset from the screen centre is scaled to -1..1, so a pointer on the
        // right edge gives vx = 1 and a yaw of range.x, which is 5 degrees by default.
        float vx = Mathf.Clamp((mp.x - x) / x, -1f, 1f);
        float vy = Mathf.Clamp((mp.y - y) / y, -1f, 1f);

        mRot = Vector2.Lerp(mRot, new Vector2(vx, vy), Time.deltaTime * 5f);

        mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
    }
}
