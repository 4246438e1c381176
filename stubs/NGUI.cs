// Stand-in for the NGUI interface add-on: the widgets, button, grid, panel, scroll view and tween
// the game's scripts use. Components only hold what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of the drawn widgets: a colour and its alpha. `enabled` is the component's own flag.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>
	/// The alpha of color.
	/// </summary>
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>
/// A sprite widget: the atlas sprite's name and how much of it is filled (0 to 1).
/// </summary>
public class UISprite : UIWidget
{
	public string spriteName = "";
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// A button: it shows its normal sprite on the target's sprite and colours the target by its
/// enabled state. Disabling it switches off its collider, so it takes no clicks.
/// </summary>
public class UIButton : MonoBehaviour
{
	/// <summary>The object whose widget the button colours; its own object when unset.</summary>
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.grey;
	string mNormalSprite;

	GameObject Target
	{
		get { return tweenTarget != null ? tweenTarget : gameObject; }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = Target.GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}

	/// <summary>
	/// Enabled while the component is and its collider (if any) is.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
			UpdateColor(true);
		}
	}

	/// <summary>
	/// Sets the target widget's colour for the current state; every change here is instant.
	/// </summary>
	public void UpdateColor(bool instant)
	{
		UIWidget widget = Target.GetComponent<UIWidget>();
		if (widget != null)
			widget.color = isEnabled ? defaultColor : disabledColor;
	}
}

/// <summary>
/// Lays its active children out in a column, cellHeight apart, from its origin downwards.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	/// <summary>Set to lay the children out on the next Update.</summary>
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(0f, -row * cellHeight, child.localPosition.z);
			row++;
		}
	}
}

/// <summary>
/// The panel that groups widgets; drawing them is the renderer's.
/// </summary>
public class UIPanel : MonoBehaviour
{
}

/// <summary>
/// A scroll view. The game reaches it with the messages ResetPosition and MoveAbsolute.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	/// <summary>Back to where the view started.</summary>
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
	}

	/// <summary>Moves the view by a world-space offset.</summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		transform.position += absolute;
	}
}

/// <summary>
/// A position tween; the game only holds a reference to it.
/// </summary>
public class TweenPosition : MonoBehaviour
{
}

/// <summary>
/// Helpers of the add-on.
/// </summary>
public static class NGUITools
{
	/// <summary>
	/// Takes a game object out of its parent at once (so a grid laid out next no longer counts it)
	/// and destroys it.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		Object.Destroy(obj);
	}
}
