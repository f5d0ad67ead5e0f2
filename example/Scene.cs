// The scene Unity would load, built in code: a phone-sized canvas with the view manager and the
// loading HUD, and one inactive prefab per view holding the objects its class looks up or binds.
// Private serialized fields are set as the scene loader sets them; the slides are built with the
// editor's context menus.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using AYUI;
using AYUI.UIFrame;
using RalbeVex.Utils;

/// <summary>
/// Builds the scene by hand and fills the views' private serialized fields through reflection
/// helpers, so each private field name passed as a string must match the field's name in its class.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Used for field lookups and for the method search in ContextMenu, which lists instance
	/// methods whether public or not.
	/// </summary>
	private const BindingFlags k_Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Builds the scene and returns its canvas.
	/// </summary>
	public static GameObject Build()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var canvasRect = (RectTransform)canvas.transform;
		canvasRect.sizeDelta = new Vector2(720, 1280);
		// Half the canvas size puts its centre at (360, 640).
		canvasRect.localPosition = new Vector3(360, 640, 0);
		// The canvas is active, so the manager's Awake runs here and sets AY_ViewManager.main
		// before any view exists. OpenView also parents every opened view under this canvas.
		var manager = canvas.AddComponent<AY_ViewManager>();

		// ShowLoadingHud looks up the child named "Mask", so that name must stay as written.
		var hud = Ui("LoadingHud", canvas);
		hud.SetActive(false);
		Ui("Mask", hud).AddComponent<Image>();
		Ui("Spinner", hud).AddComponent<SelfRotation1>().Speed = 360;
		var steps = Ui("StepSpinner", hud, 0, -120).AddComponent<SelfRotation2>();
		steps.angle = 45;
		steps.Interval = .1f;
		// m_LoadingHud is private, so it is set by reflection.
		Set(manager, "m_LoadingHud", hud);

		// The holder and each prefab stay inactive. OpenView copies a prefab, reparents the copy
		// to the canvas and activates it.
		var holder = Ui("Prefabs", canvas);
		holder.SetActive(false);
		var views = new List<AY_DialogView>();
		// Adds the view class to a new child and records it in views. FindPrefab matches views by
		// GameObject name, so the name given here is the one used to open the view.
		System.Func<string, System.Type, GameObject> view = (name, type) => {
			var go = Ui(name, holder);
			go.SetActive(false);
			views.Add((AY_DialogView)go.AddComponent(type));
			return go;
		};

		var home = view("HomeScreen", typeof(AY_DialogView));
		home.AddComponent<ScreenMoveEffect>();

		var rate = view("RateDialog", typeof(RateDialog)).GetComponent<RateDialog>();
		rate.WhiteStar = Art("Art/WhiteStar");
		rate.YellowStar = Art("Art/YellowStar");
		rate.RateStar = new Image[5];
		rate.triggers = new RateStarTrigger[5];
		// Five stars sit at x = -200, -100, 0, 100, 200. Each starts with the white sprite and has
		// its own trigger.
		for (int i = 0; i < 5; i++) {
			rate.RateStar[i] = Add<Image>(rate.gameObject, "Star" + (i + 1), -200 + 100 * i, 0);
			rate.RateStar[i].sprite = rate.WhiteStar;
			rate.triggers[i] = rate.RateStar[i].gameObject.AddComponent<RateStarTrigger>();
		}
		// The button names must match keys in the view's BtnActions. The base InitButton adds
		// btn_CloseDialog unless the subclass has already taken that key.
		Buttons(rate.gameObject, "btn_OK", "btn_CloseDialog");

		Buttons(view("SendEmailDialog", typeof(SendEmailDialog)), "btn_SendEmailWin", "btn_CloseDialog");

		var redeem = view("RedeemDialog", typeof(RedeemDialog));
		var field = Add<InputField>(redeem, "CodeInput", 0, 100);
		// The placeholder is a child Text, cast back to Text to set its prompt.
		field.placeholder = Add<Text>(field.gameObject, "Placeholder");
		((Text)field.placeholder).text = "ENTER CODE";
		redeem.GetComponent<RedeemDialog>().CodeInputField = field;
		Buttons(redeem, "btn_ExcuteRedeem", "btn_CloseDialog");

		var removeAds = view("RemoveAdsDialog", typeof(RemoveAdsDialog));
		Set(removeAds.GetComponent<RemoveAdsDialog>(), "m_RemoveAdsTxt", Add<Text>(removeAds, "PriceText", 0, 100));
		Buttons(removeAds, "btn_BuyNoAds", "btn_CloseDialog");

		Buttons(view("RestoreDialog", typeof(RestoreDialog)), "btn_Restore", "btn_CloseDialog");

		var setting = view("SettingDialog", typeof(SettingDialog)).GetComponent<SettingDialog>();
		setting.gameObject.AddComponent<ScreenMoveEffect>();
		setting.VerText = Add<Text>(setting.gameObject, "VerText", 0, -560);
		setting.SoundToggle = Add<AY_Toggle>(setting.gameObject, "SoundToggle", 0, 300);
		setting.SoundText = Add<Text>(setting.SoundToggle.gameObject, "SoundText");
		// Ten buttons run down from y = -200 in steps of 60, so the last one sits at -740.
		Buttons(setting.gameObject, "btn_OutSetting", "btn_Cheat", "btn_HTPSetting", "btn_Invite", "btn_ToAppConfig",
			"btn_Support", "btn_SendEmailConfig", "btn_Redeem", "btn_Logout", "btn_CheatDialog");
		// Find works because Buttons makes each button a direct child of the dialog.
		setting.RedeemBtn = setting.transform.Find("btn_Redeem").gameObject;
		setting.LogoutBtn = setting.transform.Find("btn_Logout").gameObject;
		setting.CheatBtn = setting.transform.Find("btn_CheatDialog").gameObject;

		var shop = view("ShopDialog", typeof(ShopDialog)).GetComponent<ShopDialog>();
		shop.m_TitleText = Add<FromZoomInEffect>(shop.gameObject, "TitleText", 0, 500).gameObject;
		shop.m_TitleText.AddComponent<Text>().text = "SHOP";
		var items = Add<GridViewEffect>(shop.gameObject, "Items").gameObject;
		shop.PriceTagIosAndGoogle = new Text[5];
		shop.PriceTagAmazon = new Text[5];
		shop.PriceTitle = new Text[5];
		// Items sit at y = 300, 150, 0, -150, -300. Each item gets a title, two price texts at the
		// same spot (hint_1 to hint_5 and hint_6 to hint_10), and a buy button 200 below it.
		for (int i = 0; i < 5; i++) {
			var item = Ui("Item" + (i + 1), items, 0, 300 - 150 * i);
			shop.PriceTitle[i] = Add<Text>(item, "Title" + (i + 1), -200, 0);
			shop.PriceTagIosAndGoogle[i] = Add<Text>(item, "hint_" + (i + 1), 100, 0);
			shop.PriceTagAmazon[i] = Add<Text>(item, "hint_" + (i + 6), 100, 0);
			Buttons(item, "btn_Buy" + (i + 1));
		}
		Buttons(shop.gameObject, "btn_NoAds", "btn_CloseDialog");

		Buttons(view("ShopFailedDialog", typeof(ShopFailedDialog)), "btn_StoreTryAgain", "btn_CloseDialog");
		Buttons(view("SizeMentionDialog", typeof(SizeMentionDialog)), "btn_AndroidBack");
		Buttons(view("StackDialog", typeof(StackDialog)), "btn_Enter");
		Buttons(view("SwipeDialog", typeof(SwipeDialog)), "btn_Enter");

		var rateApp = view("RateAppDialog", typeof(AY_DialogView));
		Buttons(rateApp, "btn_CloseDialog");
		var bubbles = Add<BubbleEffect>(rateApp, "Bubbles");
		// Six bubbles span x = -250 to 250 under the BubbleEffect.
		for (int i = 0; i < 6; i++) {
			Add<Image>(bubbles.gameObject, "Bubble" + (i + 1), -250 + 100 * i, 200);
		}
		var attachment = rateApp.AddComponent<EffectAttachment>();
		// The effect and particle lists are private arrays, so they are set by reflection.
		Set(attachment, "m_OnEnterEffects", new ISimpleEffect[] { bubbles });
		Set(attachment, "m_OnEnterParticles", new[] { Add<ParticleSystem>(rateApp, "Particles") });

		Buttons(view("LogoutDialog", typeof(AY_DialogView)), "btn_CloseDialog");
		Buttons(view("CheatDialog", typeof(AY_DialogView)), "btn_CloseDialog");
		Tutorial(view("HowToPlayDialog", typeof(AY_DialogView)), false);
		Tutorial(view("TutorialDialog", typeof(AY_DialogView)), true);

		// This must come last, because only now does views hold every prefab. The list replaces
		// the manager's array as a whole.
		Set(manager, "m_ViewPrefabs", views.ToArray());
		return canvas;
	}

	/// <summary>
	/// A tutorial dialog: the title and content, four slides, and the tab and arrow bars made by
	/// TutorialView's context menus, the arrows wired to its click callbacks.
	/// </summary>
	private static void Tutorial(GameObject dialog, bool isTutorial)
	{
		var tutorial = dialog.AddComponent<TutorialView>();
		tutorial.isTutorial = isTutorial;
		// The owner is set to the dialog's GameObject name, which is also its view name.
		Set(tutorial, "m_OwnerDialog", dialog.name);
		Set(tutorial, "m_TitleText", Add<Text>(dialog, "Title", 0, 520));
		Set(tutorial, "m_ContentText", Add<Text>(dialog, "Content", 0, -480));
		Set(tutorial, "m_CloseBtn", Buttons(dialog, "btn_CloseDialog"));
		// The colour has an alpha of 0.3.
		Set(tutorial, "arrowDisableColor", new Color(1, 1, 1, .3f));

		var slideObj = Ui("SlideView", dialog);
		((RectTransform)slideObj.transform).sizeDelta = new Vector2(600, 700);
		// The template stays inactive and has the same 600 by 700 size as the slide area.
		var template = Ui("ItemTemplate", slideObj);
		template.SetActive(false);
		((RectTransform)template.transform).sizeDelta = new Vector2(600, 700);
		var item = template.AddComponent<TutorialSlideItemView>();
		Set(item, "m_StreamTexLoader", Add<StreamTextureLoader>(template, "Image"));
		// The loader and the Image share the child named "Image", which Add created just above.
		item.transform.Find("Image").gameObject.AddComponent<Image>();

		var slide = slideObj.AddComponent<SlideView>();
		var values = new SlideView.OptionDataList();
		for (int i = 1; i <= 4; i++) {
			// Each page carries a name, a path and two keys in v1 and v2.
			values.values.Add(new SlideView.OptionData("Page" + i, "Tutorial/Page" + i) { v1 = "TutorialTitle" + i, v2 = "TutorialContent" + i });
		}
		Set(slide, "m_TemplateItem", item);
		Set(slide, "m_Values", values);
		Set(tutorial, "m_SlideView", slide);
		// CreateItems is called only after both the template and the values have been set.
		slide.CreateItems();

		Set(tutorial, "m_TabBarParam", new TutorialView.TabBarParam {
			container = (RectTransform)Ui("TabBar", dialog, 0, -400).transform,
			itemSprite = Art("Art/Dot"), itemSelectedSprite = Art("Art/DotOn"), spacing = 10
		});
		Set(tutorial, "m_ArrowBarParam", new TutorialView.ArrowBarParam {
			container = (RectTransform)Ui("ArrowBar", dialog).transform,
			leftSprite = Art("Art/ArrowLeft"), rightSprite = Art("Art/ArrowRight"), spacing = 560
		});
		// The two menus run after both bar params are set. The arrow buttons are then read from
		// fields on TutorialView, so they must be read after the arrow menu has been invoked.
		ContextMenu(tutorial, "Create Tab Bar");
		ContextMenu(tutorial, "Create Arrow Bar");

		var left = (AY_Button)Get(tutorial, "leftArrowBtn");
		var right = (AY_Button)Get(tutorial, "rightArrowBtn");
		left.onClick.AddListener(tutorial.OnBtnLeftClick);
		right.onClick.AddListener(tutorial.OnBtnRightClick);
		right.gameObject.AddComponent<ButtonAutoEffect>();
	}

	private static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0)
	{
		// The position is set after creation, relative to the parent.
		var go = AY_GameObjectUtils.CreateUIObject(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	private static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
	{
		return Ui(name, parent, x, y).AddComponent<T>();
	}

	/// <summary>
	/// AY_Buttons with an Image, in a column; returns the last.
	/// </summary>
	private static GameObject Buttons(GameObject parent, params string[] names)
	{
		// Returns null when no names are given. With three names, the buttons sit at y = -200,
		// -260 and -320.
		GameObject button = null;
		for (int i = 0; i < names.Length; i++) {
			button = Ui(names[i], parent, 0, -200 - 60 * i);
			button.AddComponent<Image>();
			button.AddComponent<AY_Button>();
		}
		return button;
	}

	private static Sprite Art(string path)
	{
		// Resources.Load gives null for a missing asset, so the sprite field is left empty.
		return Resources.Load<Sprite>(path);
	}

	private static FieldInfo Field(object target, string name)
	{
		// GetField does not return private fields declared in a base class, so the search walks up
		// the type chain.
		for (var t = target.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(name, k_Fields);
			if (f != null) return f;
		}
		// A misspelt name fails the build here instead of leaving the field unset.
		throw new System.MissingFieldException(target.GetType().Name, name);
	}

	private static void Set(object target, string name, object value)
	{
		Field(target, name).SetValue(target, value);
	}

	private static object Get(object target, string name)
	{
		return Field(target, name).GetValue(target);
	}

	private static void ContextMenu(object target, string item)
	{
		// Every method whose ContextMenu item matches is invoked with no arguments. If nothing
		// matches, the call does nothing.
		foreach (var m in target.GetType().GetMethods(k_Fields)) {
			foreach (UnityEngine.ContextMenu menu in m.GetCustomAttributes(typeof(UnityEngine.ContextMenu), true)) {
				if (menu.menuItem == item) m.Invoke(target, null);
			}
		}
	}
}
