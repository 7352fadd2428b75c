/*
 * Replaces a Scrollbar's visible handle with a draggable copy inside an enlarged, invisible hit
 * area. Start hides the real handle's image and adds a transparent expand area and a visible clone
 * handle beside it. It also makes the clone the scrollbar's target graphic. While not dragging,
 * Update places the clone from scrollbar.value. While dragging, pointer events move the clone,
 * ClampHandle keeps it within the bar's travel, and Update turns its position back into
 * scrollbar.value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollbarAdjust : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler,IEndDragHandler{

	public Scrollbar scrollbar;//scrollBar
	public ScrollRect scrollRect;

	public RectTransform scrollBarRect;

	public RectTransform handle;
	/// <summary>
	/// Visible copy of the handle, anchored at the bar's centre so its anchoredPosition is an
	/// offset from the middle of the bar.
	/// </summary>
	public RectTransform targetCloneHandle;
	public Vector2 targetAnchorPosition;
	public RectTransform expandArea;
	/// <summary>
	/// Multiplies the bar's thickness for the hit area, e.g. 3 on a 20-high horizontal bar gives a
	/// 60-high area.
	/// </summary>
	public float expandScrollBarAreaValue = 1;// expand Scroll Bar Area

	/// <summary>
	/// Set on pointer down and cleared on pointer up, it tells Update whether values flow from
	/// value to clone or from clone to value.
	/// </summary>
	public bool drag = false;

	public void Reset()
	{
		// If not set in editor, let's feed this in.
		scrollbar = this.gameObject.GetComponent<Scrollbar>();
		if(scrollbar)
		{
			handle = scrollbar.handleRect;
			scrollBarRect = scrollbar.GetComponent<RectTransform>();
		}
	}

	void Awake ()
	{

	}
	void Start()
	{
		CloneHandle ();
	}

	[ContextMenu("CloneHandle")]
	void CloneHandle()
	{
		// Hiding the original image leaves the clone as the only handle drawn. Both helpers reuse
		// objects already assigned, so running this again from the menu only re-lays them out.
		if(handle != null)
		{
			handle.gameObject.GetComponent<Image>().enabled = false;
			SetExpandArea ();
			SetAnchor();
		}
	}

	void SetExpandArea()
	{
		if(expandArea == null)
		{
			// The expand area copies the handle under the same parent. Alpha 0 keeps it invisible
			// while its enabled Image can still catch pointer events.
			expandArea = ((GameObject)GameObject.Instantiate(handle.gameObject)).GetComponent<RectTransform>();
			expandArea.GetComponent<Image>().enabled = true;
			expandArea.GetComponent<Image>().color = new Color(1,1,1,0);
			expandArea.SetParent( handle.parent,false);
			expandArea.name = "ExpandScrollArea";
		}
		expandArea.anchorMin = Vector2.one * 0.5f;
		expandArea.anchorMax = Vector2.one * 0.5f;
		expandArea.pivot = Vector2.one * 0.5f;
		expandArea.anchoredPosition = Vector3.zero;
		expandArea.rotation = Quaternion.identity;
		expandArea.localScale = Vector3.one;

		// Only the thickness is scaled: the height for a horizontal bar, the width otherwise.
		if(scrollbar.direction == Scrollbar.Direction.LeftToRight || scrollbar.direction == Scrollbar.Direction.RightToLeft)
		{
			expandArea.sizeDelta = new Vector2(scrollBarRect.sizeDelta.x,scrollBarRect.sizeDelta.y * expandScrollBarAreaValue);
		}else
		{
			expandArea.sizeDelta = new Vector2(scrollBarRect.sizeDelta.x * expandScrollBarAreaValue,scrollBarRect.sizeDelta.y );
		}

	}

	[ContextMenu("SetAnchor")]
	void SetAnchor()
	{
		if(targetCloneHandle == null)
		{
			targetCloneHandle = ((GameObject)GameObject.Instantiate(handle.gameObject)).GetComponent<RectTransform>();
			targetCloneHandle.GetComponent<Image>().enabled = true;
			targetCloneHandle.SetParent( handle.parent,false);
			// The scrollbar's colour transitions now tint the clone instead of the hidden handle.
			scrollbar.targetGraphic = targetCloneHandle.GetComponent<Image>();
		}
		targetCloneHandle.anchorMin = Vector2.one * 0.5f;
		targetCloneHandle.anchorMax = Vector2.one * 0.5f;
		targetCloneHandle.pivot = Vector2.one * 0.5f;
		targetCloneHandle.rotation = Quaternion.identity;
		targetCloneHandle.localScale = Vector3.one;
		targetCloneHandle.sizeDelta = scrollBarRect.sizeDelta;


		// Length along the bar is the bar length times scrollbar.size, e.g. 400 × 0.2 = 80.
		if(scrollbar.direction == Scrollbar.Direction.LeftToRight || scrollbar.direction == Scrollbar.Direction.RightToLeft)
		{
			targetCloneHandle.sizeDelta = new Vector2(scrollBarRect.sizeDelta.x * scrollbar.size,scrollBarRect.sizeDelta.y);
		}else
		{
			targetCloneHandle.sizeDelta = new Vector2(scrollBarRect.sizeDelta.x,scrollBarRect.sizeDelta.y * scrollbar.size);
		}
	}
	void Update()
	{
		if(!drag)
		{
			AdjustRect ();
		}else
		{
			AdjustScrollValue ();
		}
	}

	// couple user to scrollbar need time convert
	void AdjustScrollValue()
	{
		if(targetCloneHandle != null && scrollbar != null && scrollBarRect != null)
		{
			// Calling SetAnchor every frame keeps the clone's length in step with scrollbar.size.
			SetAnchor ();
			targetAnchorPosition = targetCloneHandle.anchoredPosition;
			if(scrollbar.direction == Scrollbar.Direction.BottomToTop)
			{
				// Top-to-bottom and right-to-left negate the offset because their value grows
				// toward the opposite screen direction.
				scrollbar.value = OffsetValue(targetAnchorPosition.y ,scrollBarRect.sizeDelta.y);
			}else if(scrollbar.direction == Scrollbar.Direction.TopToBottom)
			{
				scrollbar.value = OffsetValue(-targetAnchorPosition.y ,scrollBarRect.sizeDelta.y);
			}else if(scrollbar.direction == Scrollbar.Direction.LeftToRight)
			{
				scrollbar.value = OffsetValue(targetAnchorPosition.x ,scrollBarRect.sizeDelta.x);
			}else if(scrollbar.direction == Scrollbar.Direction.RightToLeft)
			{
				scrollbar.value = OffsetValue(-targetAnchorPosition.x ,scrollBarRect.sizeDelta.x);
			}
		}else
		{
			// Missing references switch the component off so Update stops running.
			enabled = false;
		}
	}

	[ContextMenu("AdjustRect")]
	void AdjustRect()
	{
		if(targetCloneHandle != null && scrollbar != null && scrollBarRect != null)
		{
			SetAnchor ();
			targetAnchorPosition = targetCloneHandle.anchoredPosition;
			if(scrollbar.direction == Scrollbar.Direction.BottomToTop)
			{
				// E.g. value 1, size 0.2 and a 400-long bar give (1 − 0.5) × 0.8 × 400 = 160 from
				// the centre, putting the 80-long clone's end at 200, flush with the bar's end.
				targetAnchorPosition.y = OffsetPercent() * scrollBarRect.sizeDelta.y;
			}else if(scrollbar.direction == Scrollbar.Direction.TopToBottom)
			{
				targetAnchorPosition.y = -OffsetPercent() * scrollBarRect.sizeDelta.y;
			}else if(scrollbar.direction == Scrollbar.Direction.LeftToRight)
			{
				targetAnchorPosition.x = OffsetPercent() * scrollBarRect.sizeDelta.x;
			}else if(scrollbar.direction == Scrollbar.Direction.RightToLeft)
			{
				targetAnchorPosition.x = -OffsetPercent() * scrollBarRect.sizeDelta.x;
			}

			targetCloneHandle.anchoredPosition = targetAnchorPosition;
		}else
		{
			enabled = false;
		}
	}
	public float OffsetPercent()
	{
		// Maps value 0..1 to a fraction of bar length from the centre within ±(1 − size)/2, where
		// value 0.5 gives 0.
		return (scrollbar.value - 0.5f) * (1 - scrollbar.size);
	}
	/// <summary>
	/// Inverse of OffsetPercent; offset 160 on a 400 bar with size 0.2 gives 160/400/0.8+0.5=1.
	/// Size 1 leaves no travel, so the value stays as it is.
	/// </summary>
	public float OffsetValue(float offset, float length)
	{
		if(scrollbar.size >= 1)
			return scrollbar.value;
		return offset / length / (1 - scrollbar.size) + 0.5f;
	}
	public float MaxOffsetValue()
	{
		// Largest fraction of bar length the clone's centre may sit from the middle, e.g. size 0.2
		// gives 0.4, or ±160 on a 400 bar.
		return (1 - scrollbar.size) * 0.5f;
	}
	public void UpDateScrollRect()
	{

	}
	#region InterFace
	//抬起鼠标时调用
	public void OnPointerUp(PointerEventData eventData)
	{
		// eventData.position is a screen point and is written straight into the clone's world
		// position before clamping.
		targetCloneHandle.transform.position = eventData.position;
		// Clearing drag hands control back to AdjustRect, which places the clone from the value
		// set during the drag.
		drag = false;
		ClampHandle ();
	}
	//点击鼠标时调用
	public void OnPointerDown (PointerEventData eventData)
	{
		// Setting drag first lets the next Update turn the pressed point into a scrollbar value,
		// so a click jumps the handle there.
		drag = true;
		targetCloneHandle.transform.position = eventData.position;
		ClampHandle ();
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		targetCloneHandle.transform.position = eventData.position;
		ClampHandle ();
	}
	/// <summary>
	/// 拖拽时调用
	/// </summary>
	public void OnDrag (PointerEventData eventData)
	{
		targetCloneHandle.transform.position = eventData.position;
		ClampHandle ();
	}

	#endregion


	[ContextMenu("ClampHandle")]
	public void ClampHandle()
	{
		// Locks the cross axis to 0 and limits the long axis to the same range AdjustRect
		// produces, so OffsetValue maps the result back into 0..1, e.g. +160 on a 400 bar with
		// size 0.2 gives 1.
		targetAnchorPosition = targetCloneHandle.anchoredPosition;
		if(scrollbar.direction == Scrollbar.Direction.LeftToRight || scrollbar.direction == Scrollbar.Direction.RightToLeft)
		{
			targetAnchorPosition.x = Mathf.Clamp (targetAnchorPosition.x, -scrollBarRect.sizeDelta.x * MaxOffsetValue(), scrollBarRect.sizeDelta.x * MaxOffsetValue());
			targetAnchorPosition.y = 0;
		}else
		{
			targetAnchorPosition.x = 0;
			targetAnchorPosition.y = Mathf.Clamp (targetAnchorPosition.y, -scrollBarRect.sizeDelta.y *MaxOffsetValue() , scrollBarRect.sizeDelta.y * MaxOffsetValue());
		}
		targetCloneHandle.anchoredPosition = targetAnchorPosition;
	}

}
