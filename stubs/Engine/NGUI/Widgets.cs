// Stand-in for NGUI's widgets (NGUI UI toolkit), plain: UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIPanel.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public int minWidth = 2;
	public int minHeight = 2;
	public float aspectRatio = 1f;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	/// <summary>
	/// Empty here; NGUI's version resizes the widget to its content's native pixel size.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion;
	public int depth;
	public int startingRenderQueue;
}
