/*
 * Shifts its own transform so its widgets sit around centerPoint. A positive sizeOverrides axis
 * replaces the measured bounds on that axis.
 */
using UnityEngine;

public class CenterChildrenAroundPoint : MonoBehaviour {

    public Vector2 centerPoint = Vector2.zero;
    public Vector2 sizeOverrides = Vector2.zero;
    
    public void CenterChildren()
    {
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);

        // With no override, x moves by the bounds' half-width but y by half the half-height. For
        // extents (40, 20) and a zero centre, the result is (-40, -10).
        if (sizeOverrides.x > 0f)
        {
            GeometryUtils.SetLocalX(transform, -sizeOverrides.x + centerPoint.x);
        }
        else
        {
			
	        GeometryUtils.SetLocalX(transform, -bounds.extents.x + centerPoint.x);
	    }
	    if (sizeOverrides.y > 0f)
	    {
	        GeometryUtils.SetLocalY(transform, -sizeOverrides.y + centerPoint.y);   
	    }
	    else
	    {
	        GeometryUtils.SetLocalY(transform, -(bounds.extents.y/2f) + centerPoint.y);   
	    }
    }
}
