/*
 * Sizes a horizontal scroll panel to give one slot to each entry in the game data's gun list, and
 * tracks which slot is nearest the centre. Start measures the container, derives the slot spacing
 * and widens the content. The arrow buttons shift scrollPanelRt by one slot, and a drag end
 * schedules StopScroll after scrollingTime to halt the ScrollRect's motion. Update recomputes the
 * nearest slot each frame into CurrentIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GunItemScroller : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public RectTransform scrollPanelRt;
	public RectTransform leftArrowRt;
	public RectTransform rightArrowRt;
	public GameObject gunItemPrefab;

	public Action indexChangeDelegate;

	public int itemCountInContainer;
	public float scrollingTime;
	public float itemScaleScope;
	public float baseScale;
	public float baseRotateZ;



	private ScrollRect scrollRect;
	private List<GameObject> itemList;
	private Vector3 scrollrectPosition;

	private float containerWidth;
	private float itemEdgeSpacing;
	private float itemScaleDistance;
	private float itemSpacing;
	private int currentIndex;
	private int lastIndex;
	private float panleWidth;

	public int CurrentIndex{
		get{
			return currentIndex;
		}
	}
	void Start(){
		scrollRect = GetComponent<ScrollRect>();

		containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;

		// Half a container of padding at each end, as in PlayerScrollRectHelper.
		itemEdgeSpacing = containerWidth/2f;
		// A 900-wide container with itemCountInContainer 3 gives 300 per slot and 450 of edge
		// padding.
		itemSpacing = containerWidth /itemCountInContainer;
		scrollrectPosition = scrollRect.transform.position;

		itemScaleDistance = Vector3.Distance(rightArrowRt.position,leftArrowRt.position)/641;
		LoadObjects();
		leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(leftArrowHandler);
		rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(rightArrowHandler);
	}
	// Update is called once per frame
	void Update () {
		SetContentStatus();
	}

	private void LoadObjects(){

		itemList = new List<GameObject>();


		GunInfo[] gunInfoArray = DataCenter.Instance.CurrentGameData.gunInfoArray;
		RectTransform panleRt = scrollRect.content;
		// The edge padding is added at both ends; no items are instantiated here, so itemList
		// stays empty.
		panleWidth = (gunInfoArray.Length - 1 ) * itemSpacing + 2 * itemEdgeSpacing;
		// With 5 guns, 300 spacing and 450 padding the width is 4 * 300 + 2 * 450 = 2100.
		panleRt.sizeDelta = new Vector2(panleWidth,panleRt.sizeDelta.y);
	}
	void leftArrowHandler(){
		AudioManager.Instance.PlayTone(ToneId.click3);
		// Moving the panel right by one spacing lowers the index SetContentStatus computes by one;
		// the right arrow raises it by one.
		scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing,scrollPanelRt.anchoredPosition.y);
	}
	void rightArrowHandler(){
		AudioManager.Instance.PlayTone(ToneId.click4);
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
		// Rounds the offset to the nearest slot and negates it: x = -650 with spacing 300 gives
		// floor(-2.17 + 0.5) = -2, so index 2.
		int nearestIndex = -Mathf.FloorToInt((scrollPanelRt.anchoredPosition.x/itemSpacing) + 0.5f);
		if(currentIndex != nearestIndex){
			currentIndex = nearestIndex;
			if(currentIndex < 0){
				return;
			}
			lastIndex = currentIndex;
		}
	}
}
