/*
 * Builds a horizontal carousel of player items, one per entry in the game data's player list, and
 * keeps the item nearest the centre selected. SetStartPosition must run before Start to choose the
 * initial item. Start sizes the content, instantiates the items, moves the panel to that item and
 * raises indexChangeDelegate. Each frame, SetContentStatus rounds the panel offset to the nearest
 * slot; when that changes to a valid index, it unselects the previous item, selects the new one
 * and raises the delegate again. ScrollLocked turns the ScrollRect off or on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerScrollRectHelper : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public RectTransform scrollPanelRt;
	public RectTransform leftArrowRt;
	public RectTransform rightArrowRt;
	public PlayerItemManager playerItemPrefab;

	public Action indexChangeDelegate;

	public int itemCountInContainer;
	public float scrollingTime;
	public float itemScaleScope;
	public float baseScale;

	public float baseRotateZ;

	public bool ScrollLocked{
		get{
			return scrollDisable;
		}
		set{
			scrollDisable = value;
			if(scrollDisable){
				scrollRect.enabled = false;
				return;
			}
			scrollRect.enabled = true;
		}
	}
	private bool scrollDisable;
	private ScrollRect scrollRect;
	private List<PlayerItemManager> itemList;
	
	private float containerWidth;
	private float itemEdgeSpacing;
	private float itemSpacing;
	private int currentIndex;
	private int lastIndex;
	private float panleWidth;
	private Vector2 startPostion;

	public int CurrentIndex{
		get{
			return currentIndex;
		}
	}
	void Start(){
		scrollRect = GetComponent<ScrollRect>();

		containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;

		itemEdgeSpacing = containerWidth/2f;
		itemSpacing = containerWidth /itemCountInContainer;

		LoadObjects();
		leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(leftArrowHandler);
		rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(rightArrowHandler);


        // An offset of -index * spacing makes SetContentStatus compute the same index, so the
        // first Update detects no change and does not reselect.
        scrollPanelRt.anchoredPosition = new Vector2(-currentIndex * itemSpacing, scrollPanelRt.anchoredPosition.y);
		lastIndex = currentIndex;
		if(indexChangeDelegate != null) indexChangeDelegate();
	}
	// Update is called once per frame
	void Update () {
		SetContentStatus();
	}

	private void LoadObjects(){

		itemList = new List<PlayerItemManager>();

		PlayerInfo[] playerInfoArray = DataCenter.Instance.CurrentGameData.playerInfoArray;
		RectTransform panleRt = scrollRect.content;
		panleWidth = (playerInfoArray.Length - 1 ) * itemSpacing + 2 * itemEdgeSpacing;
		panleRt.sizeDelta = new Vector2(panleWidth,panleRt.sizeDelta.y);

        for (int i = 0; i < playerInfoArray.Length; i++)
        {
            PlayerInfo playerInfo = playerInfoArray[i];
            PlayerItemManager item = Instantiate(playerItemPrefab);
            item.transform.SetParent(panleRt);
            item.Init(playerInfo.unlock);
            item.index = i;
            item.isLocked = !playerInfo.unlock;
            item.transform.localScale = Vector3.one;
            RectTransform rt = item.GetComponent<RectTransform>();
            // Each item gets a fixed 213 by 264 size and sits one spacing further right than the
            // one before, matching the slot arithmetic in SetContentStatus.
            rt.sizeDelta = new Vector2(213, 264);
            rt.anchoredPosition = new Vector2(itemSpacing * i, -4);

            itemList.Add(item);

            // Only the start item receives OnSelected here.
            if (i == currentIndex)
            {
                itemList[i].OnSelected();
            }
        }
	}
	public void OnItemChose(){
		EffectManager.Instance.PlayEffect(EffectManager.EffectType.unlockPlayer,itemList[currentIndex].transform.position,Quaternion.identity,null);
	}

	public void UnlockItem(int index){
		itemList[index].Init(true);
	}

	public void SetStartPosition(int index){
		// Has an effect only before Start, which instantiates the items and positions the panel
		// from this index.
		currentIndex = index;
	}
	void leftArrowHandler(){
		AudioManager.Instance.PlayTone(ToneId.click1);
		scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing,scrollPanelRt.anchoredPosition.y);
	}
	void rightArrowHandler(){
		AudioManager.Instance.PlayTone(ToneId.click1);
		scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing,scrollPanelRt.anchoredPosition.y);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Invoke("StopScroll",scrollingTime);
	}

	public void OnDrag(PointerEventData eventData)
	{
	}
	void StopScroll(){
		this.scrollRect.StopMovement();
	}

	private void SetContentStatus(){
		int nearestIndex = -Mathf.FloorToInt((scrollPanelRt.anchoredPosition.x/itemSpacing) + 0.5f);
		
		if(currentIndex != nearestIndex){
			currentIndex = nearestIndex;
			// Out-of-range indices are stored in currentIndex but leave lastIndex and the
			// selection untouched, so the last valid item stays selected while the panel is past
			// either end.
			if(currentIndex < 0){
				return;
			}
			if(currentIndex >= itemList.Count){
				return;
			}
			itemList[lastIndex].OnUnSelected();
			itemList[currentIndex].OnSelected();
			lastIndex = currentIndex;
			if(indexChangeDelegate != null) indexChangeDelegate();
		}
	}
}
