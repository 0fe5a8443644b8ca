// Stand-in for UnityEngine.UI (Unity UI) graphics and layout: Graphic, Text, Image, effects, layout components and CanvasScaler. Real state, no drawing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
        protected bool useLegacyMeshGeneration { get; set; }
        /// <summary>
        /// Only calls VertexHelper.Clear, whose body is empty here, so no graphic builds a mesh;
        /// Unity's default fills a quad over the rect in the graphic's color.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { fontSize = fontSize, generationExtents = extents };
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    public class Outline : Shadow { }

    public class ContentSizeFitter : UIBehaviour { }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 spacing;
        public int constraintCount = 2;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float referencePixelsPerUnit = 100;
    }
}
