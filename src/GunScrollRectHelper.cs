using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Snapping weapon carousel: items are spaced so itemCountInContainer fit in the view, the one
/// nearest the centre is scaled up and eased to centre, and arrows appear only when more items lie
/// in that direction.
/// </summary>
public class GunScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public RectTransform scrollPanelRt;

    public RectTransform leftArrowRt;

    public RectTransform rightArrowRt;

    public GameObject gunItemPrefab;

    public int itemCountInContainer; //how many items in container at the same time

    public float scrollingTime;

    /// <summary>
    /// With scope 1 an item grows to 2x baseScale at the centre and falls back to baseScale at half
    /// a container width.
    /// </summary>
    public float itemScaleScope; //the scale grows as the item nears the container center, relative to itemEdgeSpacing * scope
    public float baseScale;

    public float baseRotateZ;

    [HideInInspector]
    public Action indexChangeDelegate;

    private ScrollRect scrollRect;

    private List<GameObject> itemList;

    private float containerWidth;

    private float itemEdgeSpacing;

    private float itemSpacing;

    private int currentIndex; //current show item index in container

    private int lastIndex; //last show item index in container

    [HideInInspector]
    private bool scrollDisable;

    private float panleWidth;

    private void LeftArrowButtonOnClickEvent()
    {
        AudioManager.Instance.PlayTone(ToneId.ClickButton);

        // Each arrow press moves 0.8 of a spacing toward the previous item, and the per-frame snap in
        // SetContentStatus then settles on the nearest item.
        scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y);
    }

    public int CurrentIndex
    {
        get
        {
            return currentIndex;
        }
    }

    public bool ScrollDisabled
    {
        get
        {
            return scrollDisable;
        }
        set
        {
            scrollDisable = value;
            
            if (scrollDisable)
            {
                scrollRect.enabled = false;
            }
            else
            {
                scrollRect.enabled = true;
            }
        }
    }
	
	private void SetContentStatus()
	{
		//change the scale value based on the distance
		for(int index = 0; index < itemList.Count; index ++)
		{
			// Items sit at i * itemSpacing + itemEdgeSpacing, so this is the distance from the
			// view centre in content space.
			float diff = Mathf.Abs(itemList[index].transform.localPosition.x - (-scrollPanelRt.anchoredPosition.x + itemEdgeSpacing));
			if(diff <= itemEdgeSpacing)
			{
				itemList[index].transform.localScale = Vector3.one * baseScale * (1 + Mathf.Clamp(1 - diff / (itemScaleScope * itemEdgeSpacing), 0, 1));
			}
			else
			{
				itemList[index].transform.localScale = Vector3.one * baseScale;
			}
		}
		
		//update the current index and scroll panel movement
		currentIndex = Mathf.RoundToInt((-scrollPanelRt.anchoredPosition.x + containerWidth/ 2 - itemEdgeSpacing) / itemSpacing);


		if(currentIndex >= 0 && currentIndex < itemList.Count)
		{
            // Frame-rate-scaled lerp, so centring eases in over several frames rather than
            // jumping.
            scrollPanelRt.anchoredPosition = Vector2.Lerp(scrollPanelRt.anchoredPosition, new Vector2(-(currentIndex * itemSpacing + itemEdgeSpacing - containerWidth / 2), scrollPanelRt.anchoredPosition.y), Time.deltaTime * 5);
		}
		
		//trigger the current index change event
		if(currentIndex != lastIndex)
		{
			// indexChangeDelegate must be assigned before the first index change, or this throws.
			indexChangeDelegate();
		}
		
		lastIndex = currentIndex;
		
		float distanceToLeft = -scrollPanelRt.anchoredPosition.x;
		
		if(distanceToLeft >= itemSpacing / 2)
		{
			leftArrowRt.gameObject.SetActive(true);
		}
		else
		{
			leftArrowRt.gameObject.SetActive(false);
		}
		
		// Each arrow shows while the item nearest the centre has a neighbour on its side (half a
		// spacing, as the snap eases toward an item without quite reaching it).
		if(distanceToLeft >= panleWidth  - containerWidth - itemSpacing / 2)
		{
			rightArrowRt.gameObject.SetActive(false);
		}
		else
		{
			rightArrowRt.gameObject.SetActive(true);
		}
	}

    private void Update()
    {
        SetContentStatus();
    }
	
	private void StopScroll()
    {
        scrollRect.StopMovement();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Lets inertia run for scrollingTime seconds, then stops it so the snap takes over.
        Invoke("StopScroll", scrollingTime);
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    private void RightArrowButtonOnClickEvent()
    {
        AudioManager.Instance.PlayTone(ToneId.ClickButton);

        scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y);
    }
	
	public void OnItemChose()
	{
        // currentIndex can fall outside itemList at extreme scroll positions, and then this index
        // throws.
        EffectManager.Instance.PlayEffect(EffectManager.EffectType.OnClick, itemList[currentIndex].transform.position);
    }
	
	/// <summary>
	/// Only takes effect if called before Start, which uses it for the first panel position.
	/// </summary>
	public void SetStartPosition(int index)
	{
		currentIndex = index;
	}

    private void LoadObjects()
    {
        itemList = new List<GameObject>();

        GunInfo[] gunInfoArray = DataCenter.Instance.CurrentGameData.gunInfoArray;

        //add some space to make title at center when reach the first item
        RectTransform panelRT = scrollRect.content;

        // Half a container of padding at each end lets the first and last items reach the view
        // centre.
        panleWidth = (gunInfoArray.Length - 1) * itemSpacing + 2 * itemEdgeSpacing;

        panelRT.sizeDelta = new Vector2(panleWidth, panelRT.sizeDelta.y);

        for (int i = 0; i < gunInfoArray.Length; i++)
        {
            Sprite gunSprite = gunInfoArray[i].profileSprite;

            GameObject item = Instantiate<GameObject>(gunItemPrefab);

            item.GetComponent<Image>().sprite = gunSprite;

            item.transform.SetParent(panelRT, false);

            item.transform.localPosition = new Vector3(i * itemSpacing + itemEdgeSpacing, 0, 0);

            item.transform.localScale = Vector3.one * baseScale;

            item.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, baseRotateZ));
            
            itemList.Add(item);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    private void Start()
    {
        scrollRect = GetComponent<ScrollRect>();

        containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;

        // Spacing values derive from the container's sizeDelta, so it must have a fixed width
        // rather than stretch anchors.
        itemEdgeSpacing = containerWidth / 2;
        
        itemSpacing = containerWidth / itemCountInContainer;

        LoadObjects();

        leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(LeftArrowButtonOnClickEvent);
        rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(RightArrowButtonOnClickEvent);

        scrollPanelRt.anchoredPosition = new Vector2(-currentIndex * itemSpacing, scrollPanelRt.anchoredPosition.y);
    }
}
