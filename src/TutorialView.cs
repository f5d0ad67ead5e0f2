/*
 * Runs a tutorial or how-to-play screen built on a SlideView. Each page change shows that page's
 * localized title and body from v1 and v2, highlights the matching tab-bar image, and sets the
 * arrow buttons' state and look at the ends; the arrow buttons page through DoPageChange. With
 * isTutorial set, the close button is hidden on the first page. Two context-menu commands generate
 * the tab bar and arrow bar, centred in their containers.
 */
using UnityEngine;
using UnityEngine.UI;
using AYUI.UIFrame;

/// <summary>
/// 教学场景控制器
/// (教学游戏提示场景/游戏中途提示场景)
/// </summary>
public class TutorialView : MonoBehaviour {
	[System.Serializable]
	public class TabBarParam
	{
		public RectTransform container;
		public Sprite itemSprite;
		public Sprite itemSelectedSprite;
		public float spacing;
	}
	[System.Serializable]
	public class ArrowBarParam
	{
		public RectTransform container;
		public Sprite leftSprite;
		public Sprite rightSprite;
		public float spacing;
	}

	/// <summary>
	/// Pairs an arrow button with its Image; the interactable setter forwards only to the button.
	/// </summary>
	public class ArrowButtonGroup
	{
		public AYUI.AY_Button btn;
		public Image img;

		private bool _interactable;
		public bool interactable {
			get { return _interactable; }
			set {
				btn.interactable = value;
			}
		}
	}

	[SerializeField]
	private Text m_TitleText;
	[SerializeField]
	private Text m_ContentText;
	[SerializeField]
	private SlideView m_SlideView;
	[SerializeField]
	private string m_OwnerDialog = "HowToPlayDialog";
	[SerializeField]
	private GameObject m_CloseBtn;
	[SerializeField]
	private TabBarParam m_TabBarParam;
	[SerializeField]
	private ArrowBarParam m_ArrowBarParam;
	[SerializeField]
	private AYUI.AY_Button leftArrowBtn;
	[SerializeField]
	private AYUI.AY_Button rightArrowBtn;
	/// <summary>
	/// Tint for the arrow that points past an end; the other arrow goes back to white.
	/// </summary>
	[SerializeField]
	private Color arrowDisableColor;
	[SerializeField]
	private RectTransform bottomImgRect;

	private ArrowButtonGroup leftArrowGroup;
	private ArrowButtonGroup rightArrowGroup;

	/// <summary>
	/// Tab-bar images, matched to pages by their order among the container's children.
	/// </summary>
	Image[] tabBarImages = new Image[0];

	public bool isTutorial;

	// Use this for initialization
	void Start () {
		// UpdateArrowBtnEnabled shows the close button again from page index 1 on.
		if(isTutorial) {
			m_CloseBtn.SetActive(false);
		}
		tabBarImages = m_TabBarParam.container.GetComponentsInChildren<Image>();

		// Arrow groups exist only when both buttons are assigned; later code checks this before
		// using them.
		if (leftArrowBtn != null && rightArrowBtn != null) {
			leftArrowGroup = GetArrowButtonGroup(leftArrowBtn);
			rightArrowGroup = GetArrowButtonGroup(rightArrowBtn);
		}
			

		// Fills in the current page's text directly, because the listener added below only hears
		// later changes.
		m_TitleText.text = AY_Localization.GetText(m_SlideView.currItem.v1);
		if(m_ContentText != null) m_ContentText.text = AY_Localization.GetText(m_SlideView.currItem.v2);

		m_SlideView.onValueChange.AddListener(OnSlideValueChange);
	}

	private ArrowButtonGroup GetArrowButtonGroup(AYUI.AY_Button btn) {
		return new ArrowButtonGroup () {
			btn = btn,
			img = btn.GetComponent<Image> ()
		};
	}

	void OnSlideValueChange(int idx)
	{
		m_TitleText.text = AY_Localization.GetText(m_SlideView.currItem.v1);
		if(m_ContentText != null) m_ContentText.text = AY_Localization.GetText(m_SlideView.currItem.v2);

		UpdateArrowBtnEnabled (idx);

		for (int i = 0; i < tabBarImages.Length; i++) {
			if(i == idx) {
				tabBarImages[i].sprite = m_TabBarParam.itemSelectedSprite;
			}
			else {
				tabBarImages[i].sprite = m_TabBarParam.itemSprite;
			}
		}

		if (leftArrowBtn != null && rightArrowBtn != null) {
			// The last page here is counted from tab-bar images, not slide items.
			bool leftBtnEnable = !(idx == 0);
			leftArrowGroup.interactable = leftBtnEnable;

			bool rightBtnEnable = !(idx == tabBarImages.Length-1);
			rightArrowGroup.interactable = rightBtnEnable;

		}
	}

	/// <summary>
	/// The arrow images follow only when Start built both arrow groups, that is when both arrow
	/// buttons are assigned.
	/// </summary>
	private void UpdateArrowBtnEnabled (int idx)
	{
		if (leftArrowGroup == null || rightArrowGroup == null) {
			// No arrow bar: only the close button below follows the page.
		} else if (idx <= 0) {
			leftArrowGroup.img.raycastTarget = false;
			leftArrowGroup.img.color = arrowDisableColor;

			rightArrowGroup.img.raycastTarget = true;
			rightArrowGroup.img.color = Color.white;
		} else if (idx >= m_SlideView.GetItemCount() -1 ) {
			leftArrowGroup.img.raycastTarget = true;
			leftArrowGroup.img.color = Color.white;

			rightArrowGroup.img.raycastTarget = false;
			rightArrowGroup.img.color = arrowDisableColor;

		} else {
			leftArrowGroup.img.raycastTarget = true;
			leftArrowGroup.img.color = Color.white;

			rightArrowGroup.img.raycastTarget = true;
			rightArrowGroup.img.color = Color.white;
		}

		// In tutorial mode, page 0 hides the close button and starts the right arrow's auto scale
		// animation, and later pages do the reverse; the right arrow needs a ButtonAutoEffect.
		if (isTutorial) {
			if (idx <= 0) {
				m_CloseBtn.SetActive (false);
	            if (rightArrowBtn != null) rightArrowBtn.GetComponent<ButtonAutoEffect>().SetAutoScaleAnim(true);
			}
			else {
				m_CloseBtn.SetActive (true);
	            if (rightArrowBtn != null) rightArrowBtn.GetComponent<ButtonAutoEffect>().CancelAutoAnim();
			}
		}
	}

	[ContextMenu("Create Tab Bar")]
	void CreateTabBar()
	{
		var panel = m_TabBarParam.container;
		// DestroyImmediate removes each child at once, so childCount falls and the loop ends.
		while (panel.childCount > 0) {
			DestroyImmediate (panel.GetChild(0).gameObject);	
		}
			
		var count = m_SlideView.itemCount;
		// Row width from the unselected sprite: n widths plus n-1 gaps, e.g. 5 items 20 wide with
		// spacing 10 give 140.
		var width = (m_TabBarParam.itemSprite.rect.width + m_TabBarParam.spacing) * count - m_TabBarParam.spacing;
		for(int i = 0; i < count; i++)
		{
			var obj = RalbeVex.Utils.AY_GameObjectUtils.CreateUIObject("BarItem_" + i, panel.gameObject);

			var img = obj.AddComponent<Image>();

			if(i == 0) {
				img.sprite = m_TabBarParam.itemSelectedSprite;
			}
			else {
				img.sprite = m_TabBarParam.itemSprite;
			}

			img.SetNativeSize();
			RectTransform rect = obj.GetComponent<RectTransform>();
			// Centres the row: item i sits at i*(w+spacing) + w/2 - width/2, so the five items
			// above land at -60, -30, 0, 30 and 60.
			rect.anchoredPosition = new Vector2(i * (rect.sizeDelta.x + m_TabBarParam.spacing) + rect.sizeDelta.x/2 - width/2, 0);
		}
	}

	[ContextMenu("Create Arrow Bar")]
	void CreateArrowBar()
	{
		var panel = m_ArrowBarParam.container;
		while (panel.childCount > 0) {
			DestroyImmediate (panel.GetChild(0).gameObject);	
		}
		// Assumes both arrows are as wide as the left sprite, with one gap between.
		var width = m_ArrowBarParam.leftSprite.rect.width * 2 + m_ArrowBarParam.spacing;
		for (int i = 0; i < 2; i++) {
			var obj = RalbeVex.Utils.AY_GameObjectUtils.CreateUIObject("ArrowItem_" + i, panel.gameObject);

			var img = obj.AddComponent<Image>();
			var btn = obj.AddComponent<AYUI.AY_Button>();
			if (i == 0) {
				// The new buttons go into the serialized fields that Start builds the arrow groups
				// from.
				leftArrowBtn = btn;
			} else {
				rightArrowBtn = btn;
			}

			btn.transition = Selectable.Transition.ColorTint;
			var cb = btn.colors;
			// A disabled arrow is tinted white at 30% alpha.
			cb.disabledColor = new Color (1, 1, 1, 0.3f);
			btn.colors = cb;

			if(i == 0) {
				img.sprite = m_ArrowBarParam.leftSprite;
			}
			else {
				img.sprite = m_ArrowBarParam.rightSprite;
			}

			img.SetNativeSize();
			RectTransform rect = obj.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(i * (rect.sizeDelta.x + m_ArrowBarParam.spacing) + rect.sizeDelta.x/2 - width/2, 0);
		}
	}

	#region callback events
	public void OnBtnLeftClick()
	{
		// DoPageChange clamps, so at either end a click only re-snaps the slide.
		m_SlideView.DoPageChange(-1);
	}

	public void OnBtnRightClick()
	{
		m_SlideView.DoPageChange(1);
	}
	#endregion
}
