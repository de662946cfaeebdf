/*
 * Manages a scrolling list of item GameObjects under a ScrollRect's content. The pooled AddItem
 * overloads take an item from the object pool or clone the listItem prefab, record it in items,
 * order it among the content's children, reparent it through InitItem and then grow the content to
 * fit. RemoveItem, ClearItems and DestroyAllItems undo this by recycling or destroying items and
 * by shrinking or resetting the content from the size and position that Init captured, so Init
 * must run before them. Scroll value changes and drag events go to one set listener and to every
 * item component registered as an OnScrollChangeListener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Implements the drag handler interfaces, so the event system delivers begin, drag and end drag
/// events here; these are separate from ScrollRect.onValueChanged, which Start subscribes to.
/// </summary>
public class UIListView : MonoBehaviour, IDragHandler ,IEndDragHandler,IBeginDragHandler
{


    /// <summary>
    /// Chooses the axis the content grows along and the normalized scroll position that the Move
    /// methods set.
    /// </summary>
    public enum ArrayDirection
    {

        Vertical,

        Horizontal
    }

    /// <summary>
    /// Decides where a newly added item goes among the content's children; each add method applies
    /// it before or after reparenting as noted there.
    /// </summary>
    public enum ChildOrder
    {

        BottomToUp,

        UpToBottom,

        Custom,
    }

    /// <summary>
    /// Cloned when the pool is empty; its RectTransform size is also the cell size for non-grid
    /// horizontal sizing and for shrinking vertical lists in RemoveItem.
    /// </summary>
    public GameObject listItem;

    public bool isDrag;

    /// <summary>
    /// Set in Awake, so it refers to whichever list view woke last.
    /// </summary>
    public static UIListView Instance;

    public ArrayDirection direction = ArrayDirection.Vertical;

    public ChildOrder childOrder = ChildOrder.BottomToUp;

    /// <summary>
    /// Items per row in vertical layouts or per column in horizontal ones; the sizing code divides
    /// by it, so it must be at least 1. With 7 items and ArrayCount 3 there are 1 + 6/3 = 3 rows.
    /// </summary>
    public int ArrayCount = 1;

    OnItemClickListener onItemClickListener;

    OnScrollChangeListener onScrollChangeListener;

    /// <summary>
    /// Per-item scroll listeners keyed by the item GameObject's hash code; only the generic AddItem
    /// adds entries, and removal, clearing and destroying take them out.
    /// </summary>
    Dictionary<int, OnScrollChangeListener> scrollchangelistenergroup = new Dictionary<int, OnScrollChangeListener>();

    public ScrollRect scrollRect;
    public RectTransform contentRect;
    float currentPosition;

    /// <summary>
    /// Items in the order they were added; indexes for GetItem, RemoveItemAt and MoveTo refer to
    /// this list, not to sibling order.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();

    /// <summary>
    /// Gates only the vertical sizing in the pooled AddItem overloads; horizontal lists are sized
    /// regardless.
    /// </summary>
    private bool isAutoAlign = true;

    /// <summary>
    /// Content size and anchored position captured by Init, used as the baseline for resetting and
    /// shrinking.
    /// </summary>
    Vector2 defaultSize;
    Vector2 defaultPos;

    public int Childcount;

    /// <summary>
    /// Its get and recycle hooks set items active and inactive.
    /// </summary>
    HObjectPool<GameObject> objectPool;

    void Update()
    {
        Input.GetKeyDown(KeyCode.K);
    }

    private void Awake()
    {
        Instance = this;
        // Created in Awake, which runs before Start, so the pool exists for items added during any
        // Start.
        objectPool = BerryObjectPool.CreateObjectPool<GameObject>(gameObject.name);
        objectPool.SetOnRecycleEvent(OnObjectPoolRecycle);
        objectPool.SetOnGetEvent(OnOjectPoolGet);
    }

    // Use this for initialization
    void Start()
    {
        // Reads both normalized positions from the ScrollRect instead of the event's vector and
        // passes them to the single listener first, then to every registered item.
        scrollRect.onValueChanged.AddListener((v) =>
        {
            if (onScrollChangeListener != null)
            {
                onScrollChangeListener.OnScrollChange(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
            }

            foreach (var item in scrollchangelistenergroup.Keys)
            {
                scrollchangelistenergroup[item].OnScrollChange(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
            }

        });
    }

    private void OnObjectPoolRecycle(GameObject obj)
    {
        obj.SetActive(false);
    }

    private void OnOjectPoolGet(GameObject obj)
    {
        obj.SetActive(true);
    }

    /// <summary>
    /// Call while the content is at its starting layout; InitContent, AlignVertical(int) and
    /// RemoveItem restore or compare against the values captured here.
    /// </summary>
    public void Init()
    {
        defaultSize = contentRect.sizeDelta;
        defaultPos = contentRect.anchoredPosition3D;
    }

    public void SetAutoAlign(bool isAuto)
    {
        isAutoAlign = isAuto;
    }

    /// <summary>
    /// Normalized position 0 is the bottom of a vertical ScrollRect and the left of a horizontal
    /// one, so this goes to that end.
    /// </summary>
    public void MoveTop()
    {
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = 0;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
    }

    public void MoveEnd()
    {
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// Maps an index to a normalized position as index / items.Count; with 8 items, index 2 gives
    /// 0.25.
    /// </summary>
    public void MoveTo(int index)
    {
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = (float)index / items.Count;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = (float)index / items.Count;
        }
    }

    public void MoveTo(float offset)
    {
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = offset;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = offset;
        }
    }

    /// <summary>
    /// Restores the captured content size and position and scrolls the active axis back to 0, the
    /// same end MoveTop uses.
    /// </summary>
    public void InitContent()
    {
        contentRect.anchoredPosition3D = defaultPos;
        contentRect.sizeDelta = defaultSize;
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = 0;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
    }

    /// <summary>
    /// Returns component T of the new item, or default when its layer is not UI, in which case it
    /// is not added to items. sort scales the offset applied when the content grows; isAlign true
    /// skips all sizing so the caller can size the content, for instance with AlignVertical.
    /// </summary>
    public T AddItem<T>(int sort = -1, bool isAlign = false)
    {
        T t = default(T);
        GameObject goItem = null;
        //判断对象池是否存在对象
        if (objectPool.HasNext())
        {
            goItem = objectPool.GetObject();
            t = goItem.GetComponent<T>();
        }
        else
        {
            goItem = Instantiate(listItem);
            t = goItem.GetComponent<T>();
        }
        // Keyed by the GameObject's hash code so RemoveItem and ClearItems can find the entry
        // again.
        if (t is OnScrollChangeListener)
        {
            scrollchangelistenergroup.Add(goItem.GetHashCode(), t as OnScrollChangeListener);
        }
        if (goItem.layer != LayerMask.NameToLayer("UI"))
        {
            return default(T);
        }
        else
        {
            items.Add(goItem);
            // SetSiblingIndex runs before InitItem reparents the item, and the later SetParent
            // leaves it last among the content's children anyway. Every other order is deferred a
            // frame so the move to index 0 happens after reparenting and puts the item first.
            if (childOrder == ChildOrder.BottomToUp)
            {
                goItem.transform.SetSiblingIndex(items.Count);
            }
            else
            {
                //编辑器下帧操作不被允许
                StartCoroutine(HTimer.FrameNext(() =>
                {
                    goItem.transform.SetSiblingIndex(0);
                }));
            }
            RectTransform rectTransform = goItem.GetComponent<RectTransform>();
            InitItem(rectTransform);

            if (isAlign)
            {
                return t;
            }
            if (direction == ArrayDirection.Vertical)
            {
                if (isAutoAlign)
                {
                    VerticalArray(sort, rectTransform);
                }
            }
            else
            {
                HorizontalArray(sort);
            }
            return t;
        }
    }

    /// <summary>
    /// Same flow as the generic overload without listener registration; index matters only for
    /// Custom order, where -1 means the first sibling.
    /// </summary>
    public GameObject AddItem(int sort = -1, bool isAlign = false, int index = -1)
    {
        GameObject item = null;
        //判断对象池是否存在对象
        if (objectPool.HasNext())
        {
            item = objectPool.GetObject();
        }
        else
        {
            item = Instantiate(listItem);
        }
        if (item.layer != LayerMask.NameToLayer("UI"))
        {
            return null;
        }
        else
        {
            items.Add(item);
            if (childOrder == ChildOrder.BottomToUp)
            {
                item.transform.SetSiblingIndex(items.Count);
            }
            else if(childOrder == ChildOrder.UpToBottom)
            {
                //编辑器下帧操作不被允许
                StartCoroutine(HTimer.FrameNext(() =>
                {
                    item.transform.SetSiblingIndex(0);
                }));
            }
            else
            {
                item.transform.SetSiblingIndex(index == -1 ? 0 : index);
            }
            RectTransform rectTransform = item.GetComponent<RectTransform>();
            InitItem(rectTransform);

            if (isAlign)
            {
                return item;
            }
            if (direction == ArrayDirection.Vertical)
            {
                if (isAutoAlign)
                {
                    VerticalArray(sort, rectTransform);
                }
            }
            else
            {
                HorizontalArray(sort);
            }
            return item;
        }
    }

    /// <summary>
    /// Adds an existing GameObject without the pool or the layer check. Vertical lists are not
    /// sized here; horizontal ones are sized as with sort -1.
    /// </summary>
    public void AddItem(GameObject item)
    {
        items.Add(item);
        if (childOrder == ChildOrder.BottomToUp)
        {
            item.transform.SetSiblingIndex(items.Count);
        }
        else if (childOrder == ChildOrder.UpToBottom)
        {
            //编辑器下帧操作不被允许
            StartCoroutine(HTimer.FrameNext(() =>
            {
                item.transform.SetSiblingIndex(0);
            }));
        }
        RectTransform rectTransform = item.GetComponent<RectTransform>();
        InitItem(rectTransform);

        if (direction == ArrayDirection.Vertical)
        {
            var vlg = contentRect.GetComponent<VerticalLayoutGroup>();
            // Changing the spacing a frame later marks the VerticalLayoutGroup dirty, so it lays
            // the children out again with the new item included.
            StartCoroutine(HTimer.FrameNext(() =>
            {
                vlg.spacing = vlg.spacing + UnityEngine.Random.Range(0.0001f, 0.00001f);
            }));
        }
        else
        {
            HorizontalArray(-1);
        }
    }

    /// <summary>
    /// Adds a new pooled item and, in Custom order, places it at the position the given item has in
    /// items; an item not in the list gives -1, which places the new one first. The new item is
    /// still appended to the end of items.
    /// </summary>
    public GameObject Insert(GameObject item)
    {
        return Insert(indexOfItem(item));
    }

    GameObject Insert(int index)
    {
        return AddItem(-1, false, index);
    }

    /// <summary>
    /// rectLenth counts rows as 1 + (Count - 1) / ArrayCount with integer division. The content
    /// only grows, to rows times (cell height + spacing), and then shifts by sort cell heights; 5
    /// items, ArrayCount 2, cell 100 and spacing 10 give 3 rows and 330. Without a grid a
    /// VerticalLayoutGroup is required and the new item's own height is the cell height.
    /// </summary>
    void VerticalArray(int sort, RectTransform itemRect)
    {
        GridLayoutGroup grid = contentRect.GetComponent<GridLayoutGroup>();
        if (grid != null)
        {
            Vector2 cellSize = grid.cellSize;
            //for padding
            int rectLenth = 1 + (items.Count - 1) / (ArrayCount);
            if (contentRect.sizeDelta.y < (rectLenth * (cellSize.y + grid.spacing.y)))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, rectLenth * (cellSize.y + grid.spacing.y));
                contentRect.anchoredPosition += sort * new Vector2(0, cellSize.y);
            }
        }
        else
        {
            VerticalLayoutGroup vlGroup = contentRect.GetComponent<VerticalLayoutGroup>();
            Vector2 cellSize = itemRect.sizeDelta;
            //for padding
            int rectLenth = 1 + (items.Count - 1) / (ArrayCount);
            if (contentRect.sizeDelta.y < (rectLenth * (cellSize.y + vlGroup.spacing)))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, rectLenth * (cellSize.y + vlGroup.spacing));
                contentRect.anchoredPosition += sort * new Vector2(0, cellSize.y);
            }
        }
    }

    /// <summary>
    /// Running total used by AlignVertical(float); AlignVertical(int), ClearItems and
    /// DestroyAllItems reset it.
    /// </summary>
    float contentHeight;
    /// <summary>
    /// Adds one height plus spacing to the running total and grows the content once the total
    /// passes its height; heights 80 and 120 with spacing 10 give totals 90 and 220. Does nothing
    /// without a VerticalLayoutGroup.
    /// </summary>
    public void AlignVertical(float height, int sort = -1)
    {
        VerticalLayoutGroup vlGroup = contentRect.GetComponent<VerticalLayoutGroup>();
        if (vlGroup != null)
        {
            contentHeight += height + vlGroup.spacing;
            if (contentRect.sizeDelta.y < contentHeight)
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight);
                contentRect.anchoredPosition += sort * new Vector2(0, height + vlGroup.spacing);
            }
        }
    }

    /// <summary>
    /// Rebuilds the height from scratch: resets the content to the captured defaults, sums every
    /// listed item's height plus spacing, grows and shifts the content each time the sum passes its
    /// height, then changes spacing a frame later to force a relayout.
    /// </summary>
    public void AlignVertical(int sort = -1)
    {
        contentRect.sizeDelta = defaultSize;
        contentRect.anchoredPosition3D = defaultPos;
        contentHeight = 0;
        VerticalLayoutGroup vlGroup = contentRect.GetComponent<VerticalLayoutGroup>();
        if (vlGroup != null)
        {
            float itemHeight = 0;
            for (int i = 0; i < items.Count; i++)
            {
                itemHeight = items[i].GetComponent<RectTransform>().sizeDelta.y + vlGroup.spacing;
                contentHeight += itemHeight;
                if (contentRect.sizeDelta.y < contentHeight)
                {
                    contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight);
                    contentRect.anchoredPosition += sort * new Vector2(0, itemHeight);//itemHeight已含间距
                }
            }
        }

        StartCoroutine(HTimer.FrameNext(() =>
        {
            vlGroup.spacing = vlGroup.spacing + UnityEngine.Random.Range(0.0001f, 0.00001f);
        }));
    }

    public void AlignContent()
    {
    }

    /// <summary>
    /// Grows the content width by width on every call and shifts it by sort times width.
    /// </summary>
    public void AlignHorizontal(float width, int sort = -1)
    {
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x + width, contentRect.sizeDelta.y);
        contentRect.anchoredPosition += sort * new Vector2(width, 0);
    }

    /// <summary>
    /// Horizontal counterpart of VerticalArray: columns are 1 + (Count - 1) / ArrayCount and the
    /// width only grows; without a grid the prefab's width and a HorizontalLayoutGroup's spacing
    /// are used.
    /// </summary>
    void HorizontalArray(int sort)
    {
        GridLayoutGroup grid = contentRect.GetComponent<GridLayoutGroup>();
        if (grid != null)
        {
            Vector2 cellSize = grid.cellSize;
            //for padding
            int rectLenth = 1 + (items.Count - 1) / (ArrayCount);
            if (contentRect.sizeDelta.x < (rectLenth * (cellSize.x + grid.spacing.x)))
            {
                contentRect.sizeDelta = new Vector2(rectLenth * (cellSize.x + grid.spacing.x), contentRect.sizeDelta.y);
                contentRect.anchoredPosition += sort * new Vector2(cellSize.x, 0);
            }
        }
        else
        {
            HorizontalLayoutGroup hlGroup = contentRect.GetComponent<HorizontalLayoutGroup>();
            Vector2 cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            //for padding
            int rectLenth = 1 + (items.Count - 1) / (ArrayCount);
            if (contentRect.sizeDelta.x < (rectLenth * (cellSize.x + hlGroup.spacing)))
            {
                contentRect.sizeDelta = new Vector2(rectLenth * (cellSize.x + hlGroup.spacing), contentRect.sizeDelta.y);
                contentRect.anchoredPosition += sort * new Vector2(cellSize.x, 0);
            }
        }
    }

    public void RemoveItemAt(int index)
    {
        RemoveItem(items[index]);
    }

    /// <summary>
    /// Unregisters the listener, drops the item from items and recycles it, then shrinks the
    /// content toward what the remaining items need, but only while it is taller than the captured
    /// default, moving it back by one cell.
    /// </summary>
    public void RemoveItem(GameObject item)
    {
        if (scrollchangelistenergroup.ContainsKey(item.GetHashCode()))
        {
            scrollchangelistenergroup.Remove(item.GetHashCode());
        }

        items.Remove(item);

        objectPool.RecycleObject(item);
        GridLayoutGroup grid = contentRect.GetComponent<GridLayoutGroup>();
        if (grid != null)
        {
            Vector2 cellSize = grid.cellSize;
            //for padding
            int rectLenth = 1 + (items.Count - 1) / (ArrayCount);
            if (contentRect.sizeDelta.y > defaultSize.y && contentRect.sizeDelta.y > (rectLenth * (cellSize.y + grid.spacing.y)))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, rectLenth * (cellSize.y + grid.spacing.y));
                contentRect.anchoredPosition -= new Vector2(0, cellSize.y);
            }
        }
        else if (direction == ArrayDirection.Vertical)//横向列表的内容宽度不在此收缩
        {

            VerticalLayoutGroup vlGroup = contentRect.GetComponent<VerticalLayoutGroup>();
            Vector2 cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            //for padding
            int rectLenth = items.Count;
            Debug.Log(rectLenth + "--" + contentRect.sizeDelta.y + "???" + defaultSize.y + "----" + rectLenth * (cellSize.y + vlGroup.spacing));
            if (contentRect.sizeDelta.y > defaultSize.y && contentRect.sizeDelta.y > (rectLenth * (cellSize.y + vlGroup.spacing)))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, rectLenth * (cellSize.y + vlGroup.spacing));
                contentRect.anchoredPosition -= new Vector2(0, cellSize.y + vlGroup.spacing);
            }
        }
    }

    /// <summary>
    /// Recycles every item, unregisters its listener and resets the content and scroll position;
    /// items is cleared only after the loop has read it.
    /// </summary>
    public void ClearItems()
    {
        contentHeight = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (scrollchangelistenergroup.ContainsKey(items[i].GetHashCode()))
            {
                scrollchangelistenergroup.Remove(items[i].GetHashCode());
            }
            objectPool.RecycleObject(items[i]);

        }
        InitContent();
        items.Clear();
    }

    /// <summary>
    /// Like ClearItems but destroys the items, so none return to the pool; the null check skips
    /// items already destroyed.
    /// </summary>
    public void DestroyAllItems()
    {
        contentHeight = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (scrollchangelistenergroup.ContainsKey(items[i].GetHashCode()))
            {
                scrollchangelistenergroup.Remove(items[i].GetHashCode());
            }

            if (items[i] != null)
            {
                Destroy(items[i]);
            }
        }
        InitContent();
        items.Clear();
    }

    /// <summary>
    /// Returns the internal list itself, so caller changes alter the view's list without any
    /// content resizing.
    /// </summary>
    public List<GameObject> Tolist()
    {
        return items;
    }
    public int GetLength()
    {
        return items.Count;
    }

    public int indexOfItem(GameObject item)
    {
        return items.IndexOf(item);
    }

    public GameObject GetItem(int index)
    {
        return items[index];
    }

    /// <summary>
    /// Parents the item under the content, keeping its local x and y and zeroing local z; every add
    /// path calls it after its sibling ordering step.
    /// </summary>
    void InitItem(RectTransform itemRect)
    {
        itemRect.transform.SetParent(contentRect.transform);
        itemRect.transform.localScale = Vector2.one;
        itemRect.transform.localPosition = new Vector3(itemRect.transform.localPosition.x, itemRect.transform.localPosition.y, 0);
    }

    /// <summary>
    /// set scroll range change event
    /// </summary>
    /// <param name="listener"></param>
    public void SetOnScrollChangeListener(OnScrollChangeListener listener)
    {
        onScrollChangeListener = listener;
    }

    private void UpdateScrollValue()
    {
        if (currentPosition != scrollRect.verticalNormalizedPosition)
        {
            currentPosition = scrollRect.verticalNormalizedPosition;
        }
    }

    #region drag event

    /// <summary>
    /// Passes the current positions to the single listener and each registered item on every drag
    /// event this component receives.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (onScrollChangeListener != null)
        {
            onScrollChangeListener.OnScrollDrag(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }

        foreach (var item in scrollchangelistenergroup.Keys)
        {
            scrollchangelistenergroup[item].OnScrollDrag(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }
    }


    /// <summary>
    /// Sets isDrag when a drag ends, then reports the final positions.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = true;
        if (onScrollChangeListener != null)
        {
            onScrollChangeListener.OnScrollDragEnd(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }

        foreach (var item in scrollchangelistenergroup.Keys)
        {
            scrollchangelistenergroup[item].OnScrollDragEnd(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }

    }


    public void OnBeginDrag(PointerEventData eventData)
    {

        if (onScrollChangeListener != null)
        {
            onScrollChangeListener.OnScrollDragBegin(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }

        foreach (var item in scrollchangelistenergroup.Keys)
        {
            scrollchangelistenergroup[item].OnScrollDragBegin(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }

    }


    #endregion



}
