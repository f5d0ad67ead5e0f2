/*
 * Pages horizontally through a list of option items, each one page wide, where page i sits at
 * normalized scroll position i/(count-1). Pointer down records the page and cursor; while pressed,
 * dragging updates currIndex live. Pointer up picks the neighbouring page from the swipe direction
 * or the tapped side, and Update then eases the ScrollRect to it. onValueChange fires as soon as
 * currIndex changes, onValueChanged once the scroll has settled. CreateItems builds the viewport,
 * content and item copies from the template.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AYUI;
using AYUI.UIFrame;
using RalbeVex.Utils;

[RequireComponent(typeof(ScrollRect))]
public class SlideView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	[SerializeField]
	private NavigatorView m_TemplateItem;

	[System.Serializable]
	public class ValueChangeEvent : UnityEngine.Events.UnityEvent<int> { }

	#region variables
	[SerializeField]
	private float	m_LongDragThreshold = 500;
	[SerializeField]
	private float	m_SwipeThreshold 	= 30;
	[SerializeField]
	private OptionDataList m_Values 	= new OptionDataList();
	[SerializeField]
	private ValueChangeEvent m_OnValueChanged 	= new ValueChangeEvent();

	private ValueChangeEvent m_OnValueChange  	= new ValueChangeEvent();
	private ScrollRect scrollRect;
	private HorizontalLayoutGroup hLayoutGroup;

	private float targetNormalizedPos;
	private bool pointerPressed = false;
	private int pressedIndex;
	private bool moving = false;
	private float lastX = 0;
	private int _oldIndex = 0;
	private int _currIndex = 0;
	/// <summary>
	/// Set on each index change and cleared when Update reports it, so one settle raises
	/// onValueChanged once.
	/// </summary>
	private bool currIndexChanged;
	#endregion

	#region properties
	public ValueChangeEvent onValueChanged 	{ get { return this.m_OnValueChanged; } }
	public ValueChangeEvent onValueChange 	{ get { return this.m_OnValueChange; } }

	public System.Collections.Generic.List<OptionData> items 	{ get { return this.m_Values.values; } }

	public int itemCount 										{ get { return this.items.Count; } }
	#endregion

	void Start() {
		scrollRect = GetComponent<ScrollRect>();
		// Begins on page 0 and announces it; _currIndex is already 0, so the setter would not fire
		// here.
		scrollRect.horizontalNormalizedPosition = 0f;
		targetNormalizedPos = 0f;
		m_OnValueChange.Invoke(0);

		scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
	}

	void OnScrollRectValueChanged(Vector2 normalizedPos)
	{
		// Only drags change the page here; scrolling caused by Update's easing happens with
		// pointerPressed false and is ignored.
		if(pointerPressed)
		{
			int index = GetIndexInViewport();
			if(currIndex != index)
				currIndex = index;
		}
	}

	void Update() {
		if(pointerPressed) return;
		if(moving) {
			if(Mathf.Abs(targetNormalizedPos - scrollRect.horizontalNormalizedPosition) > 0.001f) {
				// Covers a quarter of the remaining gap each frame: from 0 toward 0.5 it goes
				// 0.125, then 0.21875, and snaps once within 0.001.
				scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetNormalizedPos, 0.25f);
			}
			else {
				scrollRect.horizontalNormalizedPosition = targetNormalizedPos;
				moving = false;
				if(currIndexChanged) {
					currIndexChanged = false;
					onValueChanged.Invoke(currIndex);
				}
			}
		}
	}

	private int GetIndexInViewport() {
		// Nearest page to the scroll position; with 5 items, 0.6 gives round(2.4) = 2, and one
		// item always gives 0.
		return Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * (items.Count-1));
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(!AY_ViewManager.main.interactable) return;
#pragma warning disable 0168
		moving 			= true;
		pointerPressed 	= true;
		pressedIndex 	= GetIndexInViewport();

		Vector2 localCursor = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.enterEventCamera, out localCursor);
		pointerPressedPos = localCursor;
#pragma warning restore 0168
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if(!AY_ViewManager.main.interactable) return;
#pragma warning disable 0168
		int index 				= 0;
		Vector2 localCursor 	= Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.enterEventCamera, out localCursor);
		// A swipe moves one page against the finger, clamped at the ends: pressed on page 2, a
		// drag of -80 with threshold 30 gives page 3.
		if(Mathf.Abs(localCursor.x - pointerPressedPos.x) > m_SwipeThreshold) {
			index = pressedIndex;
			if(localCursor.x - pointerPressedPos.x > 0) {
				if(index > 0) index--;
			}
			else {
				if(index < items.Count-1) index++;
			}
		}
		else {
			// A tap steps toward the tapped side of this rect's pivot; exactly on it, the page
			// stays.
			index = pressedIndex;
			if(localCursor.x < 0) {
				if(index > 0) index--;
			}
			else if(localCursor.x > 0) {
				if(index < items.Count-1) index++;
			}
		}
		pointerPressed = false;
		if(index != currIndex) {
			currIndex = index;
		}
		else {
			// An unchanged page would not trigger the setter, so the scroll is sent back to it
			// directly.
			ScrollToIndex(index);
		}
#pragma warning restore 0168
	}

	private Vector2 pointerPressedPos = Vector2.zero;

	public void DoPageChange(int change)
	{
		int index = currIndex + change;
		// Clamped to the valid pages; at either end the slide only re-snaps to the current page.
		index = Mathf.Clamp(index, 0, itemCount - 1);
		if(index != currIndex) {
			currIndex = index;
		}
		else {
			ScrollToIndex(index);
		}
	}

	void ScrollToIndex(int idx) 
	{
		if(idx < 0 || idx > itemCount-1) return;
		moving 				= true;
		// With 5 items, index 3 gives 3/4 = 0.75. The float divisor avoids integer division; a
		// single item stays at 0.
		targetNormalizedPos 	= items.Count > 1 ? idx / (items.Count-1f) : 0f;
	}

	/// <summary>
	/// 当前选中tab索引
	/// </summary>
	public int currIndex
	{
		get { return _currIndex; }
		// Acts only on a real change: keeps the previous index, flags it for onValueChanged,
		// raises onValueChange now, then sets the scroll target.
		set {
			if(_currIndex != value) {
				_oldIndex 			= _currIndex;
				_currIndex 			= value;
				currIndexChanged	= true;
				m_OnValueChange.Invoke(value);
				ScrollToIndex(value);
			}
		}
	}

	public int GetItemCount() 
	{
		return m_Values.values.Count;
	}

	public OptionData currItem {
		get { return items[currIndex]; }
	}

	/// <summary>
	/// Option Data structure.
	/// </summary>
	[System.Serializable]
	public class OptionData
	{
		/// <summary>
		/// caption names the built item; TutorialSlideItemView loads a sprite from source, and
		/// TutorialView shows v1 and v2 as localization keys.
		/// </summary>
		[SerializeField]
		private string m_Caption;
		[SerializeField]
		private string m_Source;
		[SerializeField]
		private int m_Tag;
		[SerializeField]
		private string m_V1;
		[SerializeField]
		private string m_V2;


		public OptionData() {}

		public OptionData(string name, string path)
		{
			caption = name;
			source = path;
		}

		public string caption
		{
			get { return m_Caption; }
			set { m_Caption = value; }
		}

		public string source
		{
			get { return m_Source; }
			set { m_Source = value; }
		}
		public int tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public string v1
		{
			get { return m_V1; }
			set { m_V1 = value; }
		}

		public string v2
		{
			get { return m_V2; }
			set { m_V2 = value; }
		}
	}

	/// <summary>
	/// Serializable data list. Exists because Unity can't serialize a top level list.
	/// </summary>
	[System.Serializable]
	public class OptionDataList
	{
		[SerializeField]
		private System.Collections.Generic.List<OptionData> m_Values;
		public OptionDataList()
		{
			this.values = new System.Collections.Generic.List<OptionData>();
		}
		public System.Collections.Generic.List<OptionData> values
		{
			get { return m_Values; }
			set { m_Values = value; }
		}
	}

	public void CreateItems()
	{
		// Deletes any old viewport at once, content and items included, so each build starts from
		// nothing; DestroyImmediate also works outside play mode.
		var viewport = transform.Find("Viewport");
		if(viewport != null)	DestroyImmediate(viewport.gameObject);

		GameObject vpObj 	= AY_GameObjectUtils.CreateUIObject("Viewport", gameObject);
		GameObject contentObj 	= AY_GameObjectUtils.CreateUIObject("Content", vpObj);

		RectTransform vpRect = vpObj.GetComponent<RectTransform>();
		vpRect.anchorMin = Vector2.zero;
		vpRect.anchorMax = Vector2.one;
		vpRect.sizeDelta		= Vector2.zero;
		vpRect.pivot 			= Vector2.up;

		RectTransform contentRect = contentObj.GetComponent<RectTransform>();

		contentRect.anchorMin = Vector2.up;
		contentRect.anchorMax = Vector2.up;
		contentRect.sizeDelta = vpRect.sizeDelta;
		contentRect.pivot = Vector2.up;

		var mask = gameObject.GetComponent<RectMask2D>();
		if(mask == null) {
			mask = gameObject.AddComponent<RectMask2D>();
		}

		scrollRect = gameObject.GetComponent<ScrollRect>();
		if (scrollRect == null) 
			scrollRect = gameObject.AddComponent<ScrollRect>();

		scrollRect.content = contentRect;
		scrollRect.viewport = vpRect;
		scrollRect.horizontalScrollbarSpacing = -0;
		scrollRect.verticalScrollbarSpacing = -0;

		scrollRect.vertical = false;

		hLayoutGroup = contentObj.AddComponent<HorizontalLayoutGroup>();
		hLayoutGroup.spacing = 0;
		hLayoutGroup.padding = new RectOffset(0, 0, 0, 0);
		hLayoutGroup.childForceExpandWidth = false;
		hLayoutGroup.childForceExpandHeight = false;
		hLayoutGroup.childAlignment = TextAnchor.MiddleCenter;



		for(int i = 0, count = m_Values.values.Count; i < count; i++)
		{

			OptionData option = m_Values.values[i];

			var obj = Instantiate(m_TemplateItem.gameObject);

			obj.SetActive(true);
			// SetParent keeps the world transform by default, so local scale and position are
			// reset after it.
			obj.transform.SetParent(contentObj.transform);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = Vector2.zero;
			obj.name = "ItemView_" + option.caption;

			obj.GetComponent<NavigatorView>().SetData(option);

			// Each page is at least template-wide and as tall as this view, laid edge to edge with
			// zero spacing.
			LayoutElement l = obj.AddComponent<LayoutElement>();
			l.minWidth  = (m_TemplateItem.transform as RectTransform).sizeDelta.x;
			l.minHeight = (transform as RectTransform).sizeDelta.y;
		}
			
		// Content width is template width times item count: 4 items 600 wide give 2400, so
		// position 1/3 shows page 1.
		contentRect.sizeDelta = new Vector2((m_TemplateItem.transform as RectTransform).sizeDelta.x * m_Values.values.Count, (transform as RectTransform).sizeDelta.y);
	}
}
