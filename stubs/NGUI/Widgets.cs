// Stand-in for NGUI's drawable elements: UIRect, UIWidget, UILabel, UISprite, UITexture and
// UIPanel. They keep their state (colour, size, text, texture, alpha, clip offset); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced }

    public Type type = Type.Simple;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public Vector2 clipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
