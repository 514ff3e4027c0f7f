/*
 * Places this object just below another label, setting its local y from that label's position,
 * height and vertical scale plus an offset, then makes its own label pixel perfect. On start it
 * can run at once, first walking up the chain of such followers so each earlier label is placed
 * first. Or it can wait for the end of the frame without walking the chain.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class PutLabelAfterLabel : MonoBehaviour
{
    public UILabel follow;
    public float offset;

    public bool doOnStart;
    public bool endOfFrame;
    public bool updateInEditor;

    void Start()
    {
        if (doOnStart)
        {
            if (!endOfFrame)
            {
                UpdatePosition(true);
            }
            else
            {
                StartCoroutine(UpdatePositionAtEndOfFrame());
            }
        }
    }

    IEnumerator UpdatePositionAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        UpdatePosition(false);
    }

    void UpdatePosition(bool updateParent)
    {
        if (updateParent)
        {
            // The followed label is placed first if it follows another label itself.
            PutLabelAfterLabel putAfter = follow.GetComponent<PutLabelAfterLabel>();
            if (putAfter != null)
            {
                putAfter.UpdatePosition(true);
            }
        }
        UpdateLayout();
    }

    public void UpdateLayout()
    {
        follow.MarkAsChanged();
        // Example: follow at y -20, relativeSize.y 1, scale y 24 and offset -4 gives -20 - 24 - 4
        // = -48.
        GeometryUtils.SetLocalY(transform, follow.transform.localPosition.y - follow.relativeSize.y * follow.transform.localScale.y + offset);

        UILabel label = GetComponent<UILabel>();

        if (label) label.MakePixelPerfect();
    }

    void OnInspectorGUI()
    {
        GUILayout.Button("lol");
    }
}
