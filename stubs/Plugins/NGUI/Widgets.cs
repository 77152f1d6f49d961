// Stand-in for the NGUI UI plug-in's widgets and containers: they keep the values the game and the
// views give them; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Material material;

	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>There are no atlas or texture sizes here, so the widget keeps its values.</summary>
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite { }

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour { }

public class UIAnchor : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 960;
	public int minimumHeight = 320;
	public int maximumHeight = 1920;

	// As NGUI's: one pixel of the height is 2 / height world units, so a Translate in world units moves a widget on screen.
	void Update() { transform.localScale = Vector3.one * (2f / manualHeight); }
}
