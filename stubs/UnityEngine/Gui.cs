// Stands in for Unity's GUIElement, GUITexture, GUIText, Font and TextMesh: state and screen rects, nothing is drawn.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        // in pixels; a text has no font metrics here, so its rect is the point it is anchored at
        public virtual Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width, p.y * Screen.height, 0, 0);
        }

        public bool HitTest(Vector3 screenPosition)
        {
            return GetScreenRect().Contains(screenPosition);
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // the transform's x, y are viewport coordinates and its scale a share of the screen, centred there
        public override Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            return new Rect(
                (p.x - s.x * 0.5f) * Screen.width + pixelInset.x,
                (p.y - s.y * 0.5f) * Screen.height + pixelInset.y,
                s.x * Screen.width + pixelInset.width,
                s.y * Screen.height + pixelInset.height);
        }
    }

    public class Font : Object
    {
        public Material material = new Material(Shader.Find("GUI/Text Shader"));
    }

    public class GUIText : GUIElement
    {
        // the built-in font, shared by every text that has no font of its own
        static readonly Font builtinFont = new Font();

        public string text = "";
        public Font font = builtinFont;
        Material ownMaterial;

        // the font's (shared) material until one is assigned
        public Material material
        {
            get { return ownMaterial != null ? ownMaterial : font.material; }
            set { ownMaterial = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
