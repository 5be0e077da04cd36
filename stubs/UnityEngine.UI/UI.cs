// Stand-in for Unity UI (UnityEngine.UI): the components hold their values, so runs and tests can read
// what the screen would show. Nothing is drawn.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Font : Object { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public Font font { get; set; }

        /// <summary>Height of the text laid out at its font size: one line per line break.</summary>
        public float preferredHeight => (text.Count(c => c == '\n') + 1) * fontSize * lineSpacing;

        /// <summary>Width of the longest line: a full-width character is fontSize wide, a half-width one half.</summary>
        public float preferredWidth =>
            text.Split('\n').Select(l => l.Sum(c => c < 0x80 ? fontSize / 2f : fontSize)).DefaultIfEmpty(0f).Max();
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A tap on the button (the host's click): its listeners run when it is interactable.</summary>
        public void Press()
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 m_Normalized = new Vector2(0f, 1f);

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set
            {
                if (m_Normalized == value) return;
                m_Normalized = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition { get => m_Normalized.x; set => normalizedPosition = new Vector2(value, m_Normalized.y); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
        public void StopMovement() => velocity = Vector2.zero;

        Vector2 m_DragStart, m_DragStartPosition;

        /// <summary>A drag starts where the pointer is, from where the content is.</summary>
        public virtual void OnBeginDrag(EventSystems.PointerEventData eventData)
        {
            m_DragStart = eventData.position;
            m_DragStartPosition = m_Normalized;
        }

        /// <summary>The content follows the pointer: the position moves by the drag over the length the content scrolls.</summary>
        public virtual void OnDrag(EventSystems.PointerEventData eventData)
        {
            Vector2 range = ContentSize() - ViewSize(), moved = eventData.position - m_DragStart;
            normalizedPosition = new Vector2(horizontal && range.x > 0 ? m_DragStartPosition.x - moved.x / range.x : m_Normalized.x,
                                             vertical && range.y > 0 ? m_DragStartPosition.y - moved.y / range.y : m_Normalized.y);
        }

        public virtual void OnEndDrag(EventSystems.PointerEventData eventData) { }

        Vector2 ViewSize() => (viewport != null ? viewport : (RectTransform)transform).rect.size;

        /// <summary>The grid that lays out the content in fixed columns (null when the content is not laid out so).</summary>
        GridLayoutGroup Grid() => content.GetComponent(typeof(GridLayoutGroup)) is GridLayoutGroup g
                                  && g.constraint == GridLayoutGroup.Constraint.FixedColumnCount ? g : null;

        Transform[] Cells() => content.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();

        /// <summary>The content's size: a grid in fixed columns is as large as its cells, other content its rect.</summary>
        Vector2 ContentSize()
        {
            GridLayoutGroup g = Grid();
            if (g == null) return content.rect.size;
            int columns = g.constraintCount, rows = (Cells().Length + columns - 1) / columns;
            return new Vector2(g.padding.horizontal + columns * g.cellSize.x + (columns - 1) * g.spacing.x,
                               g.padding.vertical + rows * g.cellSize.y + (rows - 1) * g.spacing.y);
        }

        /// <summary>Whether a cell of the content lies in the view: what lies outside is masked, neither seen nor tapped.</summary>
        public bool Shows(Transform cell)
        {
            GridLayoutGroup g = Grid();
            int i = System.Array.IndexOf(Cells(), cell);
            if (g == null || i < 0) return true;
            Vector2 view = ViewSize(), range = ContentSize() - view;
            float left = Mathf.Max(0, range.x) * m_Normalized.x, top = Mathf.Max(0, range.y) * (1 - m_Normalized.y);
            float x = g.padding.left + (i % g.constraintCount) * (g.cellSize.x + g.spacing.x);
            float y = g.padding.top + (i / g.constraintCount) * (g.cellSize.y + g.spacing.y);
            return x < left + view.x && left < x + g.cellSize.x && y < top + view.y && top < y + g.cellSize.y;
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public abstract class LayoutGroup : Behaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : Behaviour
    {
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public class Outline : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A pointer (tap or drag) event: where it is.</summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
