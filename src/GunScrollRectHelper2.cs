/*
 * Horizontal carousel of gun thumbnails inside a ScrollRect, built from the current game data's
 * gunInfoArray. Start derives the item spacing from the container width and itemCountInContainer,
 * builds one item per gun, and offsets the content to the start index. Every frame, Update
 * recomputes the index from the content's x offset, fires indexChangeDelegate on a change, and
 * shows each arrow only when there is room to move that way. Arrow clicks shift the content by one
 * spacing, and ending a drag stops the inertia after scrollingTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class GunScrollRectHelper2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform scrollPanelRt;
    public RectTransform leftArrowRt;
    public RectTransform rightArrowRt;
    public GameObject gunItemPrefab;
    /// <summary>
    /// Called from Update whenever the computed index differs from the previous frame's.
    /// </summary>
    public System.Action indexChangeDelegate;
    public int itemCountInContainer;
    public float scrollingTime;
    public float itemScaleScope;
    public float baseScale;
    public float baseRotateZ;
    private ScrollRect scrollRect;
    private List<GameObject> itemList;
    private float containerWidth;
    private float itemEdgeSpacing;
    private float itemSpacing;
    private int currentIndex;
    private int lastIndex;
    private bool scrollDisable;
    private float panleWidth;

    private void OnLeftArrowClicked()
    {
        AudioManager.Instance.PlayTone(ToneId.M101_1);
        // Shifting right by one spacing brings up the previous item; nothing clamps here, and the
        // ends are guarded by hiding the arrows in SetContentStatus.
        scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing, scrollPanelRt.anchoredPosition.y);
    }

    public int CurrentIndex
    {
        get { return currentIndex; }
    }

    public bool ScrollDisabled
    {
        get { return scrollDisable; }
        set
        {
            scrollDisable = value;
            // Setting true turns off the ScrollRect; setting false turns it back on.
            if (scrollDisable)
                scrollRect.enabled = false;
            else
                scrollRect.enabled = true;
        }
    }

    void Update()
    {
        SetContentStatus();
    }

    void StopScroll()
    {
        scrollRect.StopMovement();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // StopScroll is invoked by name after scrollingTime, so inertia runs that long and then
        // halts; renaming the method breaks this call.
        Invoke("StopScroll", scrollingTime);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnItemChose()
    {
        EffectManager.Instance.PlayEffect(EffectManager.EffectType.ItemChose, itemList[currentIndex].transform.position, Quaternion.identity, null, false);
    }

    /// <summary>
    /// Only affects the layout if called before Start offsets the content; after that, Update
    /// recomputes currentIndex from the scroll offset.
    /// </summary>
    public void SetStartPosition(int index)
    {
        currentIndex = index;
    }

    private void OnRightArrowClicked()
    {
        AudioManager.Instance.PlayTone(ToneId.M101_1);
        scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing, scrollPanelRt.anchoredPosition.y);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;
        itemEdgeSpacing = containerWidth / 2f;
        // itemCountInContainer must be positive, since 0 gives infinite spacing. Example: a width
        // of 600 with 3 items gives spacing 200 and edge padding 300.
        itemSpacing = containerWidth / itemCountInContainer;
        LoadObjects();
        leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(OnLeftArrowClicked);
        rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(OnRightArrowClicked);
        scrollPanelRt.anchoredPosition = new Vector2(-currentIndex * itemSpacing, scrollPanelRt.anchoredPosition.y);
    }

    private void LoadObjects()
    {
        itemList = new List<GameObject>();
        GunInfo[] gunInfoArray = DataCenter.Instance.CurrentGameData.gunInfoArray;
        RectTransform panelRt = scrollRect.content;
        // Half a container of padding at each end, as in GunScrollRectHelper.
        panleWidth = (gunInfoArray.Length - 1) * itemSpacing + 2 * itemEdgeSpacing;
        // Example: 5 guns with spacing 200 and a 600 container give 4 * 200 + 600 = 1400.
        panelRt.sizeDelta = new Vector2(panleWidth, panelRt.sizeDelta.y);
        for (int i = 0; i < gunInfoArray.Length; i++)
        {
            GameObject item = Instantiate<GameObject>(gunItemPrefab);
            item.GetComponent<Image>().sprite = gunInfoArray[i].profileSprite;
            item.transform.SetParent(panelRt, false);
            // Item i sits at i * spacing plus half a container, so with the numbers above item 2
            // is at 700.
            item.transform.localPosition = new Vector3(i * itemSpacing + itemEdgeSpacing, 0, 0);
            item.transform.localScale = Vector3.one * baseScale;
            item.transform.localRotation = Quaternion.Euler(0, 0, baseRotateZ);
            itemList.Add(item);
        }
    }

    private void SetContentStatus()
    {
        // With itemEdgeSpacing equal to half the container, this reduces to round(-x / spacing): x
        // = -450 with spacing 200 gives 2.25, so index 2.
        currentIndex = Mathf.RoundToInt((-scrollPanelRt.anchoredPosition.x + containerWidth / 2 - itemEdgeSpacing) / itemSpacing);
        // lastIndex starts at 0, so a non-zero start index fires the delegate on the first Update.
        if (currentIndex != lastIndex && indexChangeDelegate != null)
            indexChangeDelegate();
        lastIndex = currentIndex;
        float distanceToLeft = -scrollPanelRt.anchoredPosition.x;
        // The left arrow shows from index 1 on; the right one shows while the offset is more than
        // one spacing short of panleWidth - containerWidth.
        leftArrowRt.gameObject.SetActive(distanceToLeft >= itemSpacing);
        rightArrowRt.gameObject.SetActive(distanceToLeft < panleWidth - containerWidth - itemSpacing);
    }
}
