// Small replacement for the NGUI user-interface library: its widgets keep their text, sprite, colour and depth,
// tables and draggable panels lay out and scroll transforms; nothing is drawn.
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] Material mMaterial;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>The size in the widget's own units, scaled by its transform.</summary>
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

	public virtual Material material
	{
		get { return mMaterial ?? (mMaterial = new Material(null)); }
		set { mMaterial = value; }
	}

	/// <summary>
	/// Does nothing in this stub, while in NGUI it flags the widget so that its geometry is
	/// rebuilt.
	/// </summary>
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>
	/// Does nothing here, while NGUI's widget rounds its position to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>A character is half as wide as a line is high.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			return new Vector2(lines.Max(l => l.Length) * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

/// <summary>Lays its active children out in a column, sorted by name.</summary>
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public Vector2 padding;
	public OnReposition onReposition;

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).OrderBy(c => c.name, StringComparer.Ordinal).ToArray())
		{
			child.localPosition = new Vector3(child.localPosition.x, -y, child.localPosition.z);
			y += NGUIMath.CalculateRelativeWidgetBounds(child).size.y + padding.y * 2f;
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}

/// <summary>A touch dragged up or down scrolls the panel's contents.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	bool mDragStarted;
	float pressY, lastY;

	public bool dragStarted { get { return mDragStarted; } }

	public void Scroll(float delta)
	{
		transform.localPosition += new Vector3(0f, delta, 0f);
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipRange = new Vector4 { x = panel.clipRange.x, y = panel.clipRange.y - delta, z = panel.clipRange.z, w = panel.clipRange.w };
	}

	void Update()
	{
		float y = Input.mousePosition.y;
		if (Input.GetMouseButtonDown(0))
		{
			pressY = lastY = y;
		}
		else if (Input.GetMouseButton(0))
		{
			mDragStarted |= Math.Abs(y - pressY) > 10f;
			if (mDragStarted)
			{
				Scroll(y - lastY);
			}
			lastY = y;
		}
		else
		{
			mDragStarted = false;
		}
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

/// <summary>
/// This stub is empty, so no touches become OnPress or OnClick messages as they do with NGUI's
/// UICamera.
/// </summary>
public class UICamera : MonoBehaviour
{
}

/// <summary>
/// This stub is empty, so the object is not moved to a screen side or corner as NGUI's UIAnchor
/// does.
/// </summary>
public class UIAnchor : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/// <summary>The bounds of the widgets under child, in root's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Bounds bounds = new Bounds(Local(root, widgets[0].transform.position), Vector3.zero);
		foreach (UIWidget widget in widgets)
		{
			Vector3 half = Vector3.Scale(widget.transform.lossyScale, new Vector3(widget.relativeSize.x, widget.relativeSize.y, 0f)) * 0.5f;
			bounds.Encapsulate(Local(root, widget.transform.position - half));
			bounds.Encapsulate(Local(root, widget.transform.position + half));
		}
		return bounds;
	}

	static Vector3 Local(Transform root, Vector3 world)
	{
		return Vector3.Unscale(world - root.position, root.lossyScale);
	}
}
