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

    /// <summary>
    /// Unity measures preferred sizes with the font's glyphs and wraps the height to the rect's
    /// width. Here they are estimated from character counts and font size, with no wrapping.
    /// </summary>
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

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>Where the content is scrolled to (0 left / bottom, 1 right / top): its anchoredPosition over its scroll length.</summary>
        public Vector2 normalizedPosition
        {
            get
            {
                Vector2 range = Range(), at = content.anchoredPosition;
                return new Vector2(range.x > 0 ? -at.x / range.x : 0f, range.y > 0 ? 1f - at.y / range.y : 1f);
            }
            set
            {
                Vector2 before = normalizedPosition, range = Range();
                content.anchoredPosition = new Vector2(-value.x * Mathf.Max(0, range.x), (1f - value.y) * Mathf.Max(0, range.y));
                if (normalizedPosition != before) onValueChanged.Invoke(normalizedPosition);
            }
        }

        public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition = new Vector2(value, normalizedPosition.y); }
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition = new Vector2(normalizedPosition.x, value); }
        public void StopMovement() => velocity = Vector2.zero;

        Vector2 m_DragStart, m_DragStartPosition;

        /// <summary>A drag starts where the pointer is, from where the content is.</summary>
        public virtual void OnBeginDrag(EventSystems.PointerEventData eventData)
        {
            m_DragStart = eventData.position;
            m_DragStartPosition = normalizedPosition;
        }

        /// <summary>The content follows the pointer: the position moves by the drag over the length the content scrolls.</summary>
        public virtual void OnDrag(EventSystems.PointerEventData eventData)
        {
            Vector2 range = Range(), moved = eventData.position - m_DragStart, now = normalizedPosition;
            normalizedPosition = new Vector2(horizontal && range.x > 0 ? m_DragStartPosition.x - moved.x / range.x : now.x,
                                             vertical && range.y > 0 ? m_DragStartPosition.y - moved.y / range.y : now.y);
        }

        /// <summary>
        /// Does nothing here, so no inertia or elastic return follows a drag, unlike Unity's
        /// ScrollRect.
        /// </summary>
        public virtual void OnEndDrag(EventSystems.PointerEventData eventData) { }

        RectTransform View() => viewport != null ? viewport : (RectTransform)transform;

        Vector2 ViewSize() => View().rect.size;

        Vector2 Range() => ContentSize() - ViewSize();

        /// <summary>The grid that lays out the content in fixed columns (null when the content is not laid out so).</summary>
        GridLayoutGroup Grid() => content.GetComponent(typeof(GridLayoutGroup)) is GridLayoutGroup g
                                  && g.constraint == GridLayoutGroup.Constraint.FixedColumnCount ? g : null;

        /// <summary>The layout that stacks the content's lines one under another (null when the content is not a vertical list).</summary>
        VerticalLayoutGroup List() => content.GetComponent(typeof(VerticalLayoutGroup)) as VerticalLayoutGroup;

        Transform[] Cells() => content.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();

        /// <summary>A line's height: its rect's, or more if its LayoutElement asks for more.</summary>
        static float Height(Transform t)
        {
            float h = ((RectTransform)t).rect.height;
            return t.GetComponent(typeof(LayoutElement)) is LayoutElement e ? Mathf.Max(h, Mathf.Max(e.minHeight, e.preferredHeight)) : h;
        }

        /// <summary>
        /// A cell's place in the content from its top left: a grid's in rows of fixed columns, a vertical list's lines
        /// stacked from the top by their heights.
        /// </summary>
        Rect Cell(Transform[] cells, int i)
        {
            GridLayoutGroup g = Grid();
            if (g != null)
                return new Rect(g.padding.left + (i % g.constraintCount) * (g.cellSize.x + g.spacing.x),
                                g.padding.top + (i / g.constraintCount) * (g.cellSize.y + g.spacing.y), g.cellSize.x, g.cellSize.y);
            VerticalLayoutGroup list = List();
            return new Rect(list.padding.left, list.padding.top + cells.Take(i).Sum(c => Height(c) + list.spacing),
                            ViewSize().x - list.padding.horizontal, Height(cells[i]));
        }

        /// <summary>The content's size: a grid in fixed columns or a vertical list is as large as its cells, other content its rect.</summary>
        Vector2 ContentSize()
        {
            GridLayoutGroup g = Grid();
            if (g == null && List() == null) return content.rect.size;
            Transform[] cells = Cells();
            if (g == null)
            {
                Rect last = cells.Length == 0 ? new Rect() : Cell(cells, cells.Length - 1);
                return new Vector2(ViewSize().x, last.y + last.height + List().padding.bottom);
            }
            int columns = g.constraintCount, rows = (cells.Length + columns - 1) / columns;
            return new Vector2(g.padding.horizontal + columns * g.cellSize.x + (columns - 1) * g.spacing.x,
                               g.padding.vertical + rows * g.cellSize.y + (rows - 1) * g.spacing.y);
        }

        /// <summary>How far the content is scrolled from its top left, held within the length it scrolls (as Unity's clamped scroll).</summary>
        Vector2 Scrolled()
        {
            Vector2 range = Range();
            return new Vector2(Mathf.Clamp(-content.anchoredPosition.x, 0, Mathf.Max(0, range.x)),
                               Mathf.Clamp(content.anchoredPosition.y, 0, Mathf.Max(0, range.y)));
        }

        /// <summary>Whether a cell of the content lies in the view: what lies outside is masked, neither seen nor tapped.</summary>
        public bool Shows(Transform cell)
        {
            Transform[] cells = Cells();
            int i = System.Array.IndexOf(cells, cell);
            if ((Grid() == null && List() == null) || i < 0) return true;
            Rect c = Cell(cells, i);
            Vector2 view = ViewSize(), at = Scrolled();
            return c.x < at.x + view.x && at.x < c.x + c.width && c.y < at.y + view.y && at.y < c.y + c.height;
        }

        /// <summary>
        /// The canvas's layout pass: the cells of a grid or a vertical list are placed on screen from the view's top left,
        /// moved by the scroll, so that their positions follow their place in the content.
        /// </summary>
        internal void Layout()
        {
            if (content == null || (Grid() == null && List() == null)) return;
            RectTransform view = View();
            Rect v = view.rect;
            Vector2 at = Scrolled();
            Transform[] cells = Cells();
            for (int i = 0; i < cells.Length; i++)
            {
                Rect c = Cell(cells, i);
                Vector2 pivot = ((RectTransform)cells[i]).pivot;
                cells[i].position = view.position + new Vector3(v.x + c.x - at.x + pivot.x * c.width,
                                                                v.y + v.height - c.y + at.y - (1 - pivot.y) * c.height);
            }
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
