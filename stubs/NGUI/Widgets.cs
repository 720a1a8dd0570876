// Stand-in for the NGUI interface library's widgets: not the real NGUI. Nothing is drawn; each
// widget keeps the state the game sets and the host reads (text, colour, size, value).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public int width = 100;
	public int height = 20;

	/// <summary>The widget's extent measured from its pivot: x how far it reaches left, y how far
	/// it reaches down, z right, w up. A TopLeft label of height h gives y = h, the height a newer
	/// message below it takes.</summary>
	public Vector4 drawingDimensions
	{
		get
		{
			int index = (int)pivot;
			float fromLeft = index % 3 * 0.5f, fromTop = index / 3 * 0.5f;
			return new Vector4(fromLeft * width, (1 - fromTop) * height, (1 - fromLeft) * width, fromTop * height);
		}
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget { }

public class UIProgressBar : UIWidget
{
	float current;

	/// <summary>Kept within 0..1.</summary>
	public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIButton : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the view's content, the children under it, by the offset.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}
}
