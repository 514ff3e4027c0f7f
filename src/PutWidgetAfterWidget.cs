/*
 * Aligns this object with another widget on one axis, chosen by isVertical. With willCenter it
 * copies the followed widget's coordinate. Otherwise it goes below the widget by its scaled
 * height, or to its right by its scaled width, then adds offset. It runs on start when doOnStart
 * is set, either at once or after the frame ends.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class PutWidgetAfterWidget : MonoBehaviour
{
    public UIWidget follow;
    public float offset;

    public bool doOnStart;
    public bool endOfFrame;
    public bool updateInEditor;
    public bool willCenter;
    public bool isVertical = true;

    void Start()
    {
        if (doOnStart)
        {
            if (!endOfFrame)
            {
                UpdatePosition();
            }
            else
            {
                StartCoroutine(UpdatePositionAtEndOfFrame());
            }
        }
    }

    IEnumerator UpdatePositionAtEndOfFrame()
    {
        // Waiting until the frame ends reads the followed widget after that frame's updates.
        yield return new WaitForEndOfFrame();
        UpdatePosition();
    }

    void UpdatePosition()
    {
        if (isVertical)
        {
            if (willCenter)
            {
                GeometryUtils.SetLocalY(transform, follow.transform.localPosition.y);
            }
            else
            {
                // Example: follow at y 10, relativeSize.y 1, scale y 30 and offset 5 gives 10 - 30
                // + 5 = -15.
                GeometryUtils.SetLocalY(transform, follow.transform.localPosition.y - follow.relativeSize.y * follow.transform.localScale.y + offset);
            }
        }
        else
        {
            if (willCenter)
            {
                GeometryUtils.SetLocalX(transform, follow.transform.localPosition.x);
            }
            else
            {
                // The followed widget's scaled width is added to its x, then offset is added.
                GeometryUtils.SetLocalX(transform, follow.transform.localPosition.x + follow.relativeSize.x * follow.transform.localScale.x + offset);
            } 
        }
       
    }
}
