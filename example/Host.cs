// The host does Unity's part: it holds the scene, runs its frames, turns typed commands into the
// player's input and prints the open views as text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AYUI.UIFrame;

/// <summary>
/// Runs the UI scene headlessly, one typed command at a time. The constructor builds the canvas and
/// opens HomeScreen. Run parses a command, acts on the view manager or the top view's objects, then
/// advances one frame so coroutines, tweens and Update methods react. TopView and Find locate
/// targets, Point and Edit call handlers and components directly, and Show walks the canvas to
/// print the active tree. Numbers are read and printed in invariant culture.
/// </summary>
public class Host
{
	/// <summary>
	/// Each frame advances time by a sixtieth of a second, so 0.5 seconds is 30 frames.
	/// </summary>
	public const float FRAME_TIME = 1f / 60f;

	public readonly GameObject canvas;

	/// <summary>
	/// Builds the scene and goes to HomeScreen.
	/// </summary>
	public Host()
	{
		// The canvas is kept so TopView and Show can walk its direct children.
		canvas = Scene.Build();
		AY_ViewManager.main.GotoScreen("HomeScreen", null, null);
		// One frame lets the new screen start before the first command arrives.
		Engine.Frame(FRAME_TIME);
	}

	/// <summary>
	/// Follows one command; returns what it prints, else null. Each command but wait runs one
	/// frame after it.
	/// </summary>
	public string Run(string line)
	{
		// A limit of three parts keeps spaces in the last part, so "type NameField hello world"
		// sets the text "hello world".
		var words = line.Trim().Split(new[] { ' ' }, 3);
		string command = words[0], name = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
		string said = null;
		// Only back fills this; the keys are handed to the frame run after the switch.
		var keys = new KeyCode[0];
		switch (command) {
			case "":
				return null;
			case "goto":
				var top = TopView();
				// The forward direction makes the new screen enter fromRight and the old one leave
				// toLeft; with no view open, the from name is null.
				AY_ViewManager.main.GotoScreen(name, AY_DialogView.GetEffectParam(name, top == null ? null : top.viewName, AY_DialogView.SCREEN_FORWARD), null);
				break;
			case "open":
				AY_ViewManager.main.PopupDialogByDef(name, null);
				break;
			case "click":
			case "down":
			case "up":
			case "enter":
				said = Point(command, name, rest);
				break;
			case "scroll":
			case "type":
			case "endedit":
				said = Edit(command, name, rest);
				break;
			case "back":
				keys = new[] { KeyCode.Escape };
				break;
			case "wait":
				float seconds;
				// Wait returns before the extra frame, so "wait 0.5" runs exactly 30 frames.
				if (!TryNumber(name, out seconds)) return "wait takes seconds, as in: wait 0.5";
				Wait(seconds);
				return null;
			case "show":
				said = Show();
				break;
			default:
				return "unknown command: " + command;
		}
		Engine.Frame(FRAME_TIME, keys);
		return said;
	}

	public void Wait(float seconds)
	{
		// Rounding gives whole frames: 0.5 seconds gives 30, and less than half a frame gives
		// none.
		for (int i = Mathf.RoundToInt(seconds / FRAME_TIME); i > 0; i--) Engine.Frame(FRAME_TIME);
	}

	/// <summary>
	/// The top dialog, else the screen.
	/// </summary>
	public AY_DialogView TopView()
	{
		var dialogs = AY_ViewManager.main.GetCurrViews();
		// The last dialog is the topmost, and any open dialog wins over the screen.
		if (dialogs.Length > 0) return dialogs[dialogs.Length - 1];
		AY_DialogView screen = null;
		foreach (var view in canvas.GetComponentsInChildren<AY_DialogView>()) {
			// CloseView disables a view, so a screen still playing its exit is skipped; among
			// matches, the last in child order is kept.
			if (view.transform.parent == canvas.transform && view.interactable) screen = view;
		}
		return screen;
	}

	/// <summary>
	/// The active object of that name in the top view.
	/// </summary>
	public GameObject Find(string name)
	{
		var top = TopView();
		if (top == null) return null;
		// The search includes the view itself and skips inactive objects; with duplicate names,
		// the first found wins.
		foreach (var t in top.GetComponentsInChildren<Transform>()) {
			if (t.name == name) return t.gameObject;
		}
		return null;
	}

	/// <summary>
	/// A pointer event on the object, at screen point x y or at the object's own position. As in
	/// the player, it goes to the nearest object up the tree that takes it.
	/// </summary>
	private string Point(string command, string name, string at)
	{
		var go = Find(name);
		if (go == null) return "no active object named " + name + " in the top view";
		// Without a valid x y, the event lands at the object's world position.
		var data = new PointerEventData { position = go.transform.position };
		var xy = at.Split(' ');
		float x, y;
		if (xy.Length == 2 && TryNumber(xy[0], out x) && TryNumber(xy[1], out y)) {
			data.position = new Vector2(x, y);
		}
		// The walk stops at the first level with a matching handler, and every matching component
		// on that level gets the event.
		for (var t = go.transform; t != null; t = t.parent) {
			bool taken = false;
			foreach (var c in t.gameObject.GetComponents<MonoBehaviour>()) {
				if (command == "click" && c is IPointerClickHandler) ((IPointerClickHandler)c).OnPointerClick(data);
				else if (command == "down" && c is IPointerDownHandler) ((IPointerDownHandler)c).OnPointerDown(data);
				else if (command == "up" && c is IPointerUpHandler) ((IPointerUpHandler)c).OnPointerUp(data);
				else if (command == "enter" && c is IPointerEnterHandler) ((IPointerEnterHandler)c).OnPointerEnter(data);
				else continue;
				taken = true;
			}
			if (taken) return null;
		}
		return name + " takes no " + command;
	}

	private string Edit(string command, string name, string value)
	{
		var go = Find(name);
		if (go == null) return "no active object named " + name + " in the top view";
		if (command == "scroll") {
			float pos;
			var scroll = go.GetComponent<ScrollRect>();
			if (scroll == null || !TryNumber(value, out pos)) return "scroll takes a ScrollRect and a position, as in: scroll SlideView 0.5";
			// Only the horizontal position is set, with the value as typed.
			scroll.horizontalNormalizedPosition = pos;
			return null;
		}
		var field = go.GetComponent<InputField>();
		if (field == null) return name + " is not an input field";
		// The type command only sets the text, and endedit then raises onEndEdit with it, as
		// leaving the field would.
		if (command == "type") field.text = value;
		else field.onEndEdit.Invoke(field.text);
		return null;
	}

	/// <summary>
	/// The open views and the HUD, each active object indented under its parent with what it shows.
	/// </summary>
	public string Show()
	{
		var text = new StringBuilder();
		// Shown when AY_ViewManager.SetDisable is blocking button actions.
		if (!AY_ViewManager.main.interactable) text.AppendLine("(input locked)");
		for (int i = 0; i < canvas.transform.childCount; i++) {
			var view = canvas.transform.GetChild(i);
			// Inactive children are left out, together with everything under them.
			if (view.gameObject.activeSelf) Print(text, view, 0);
		}
		return text.ToString().TrimEnd();
	}

	private static void Print(StringBuilder text, Transform t, int depth)
	{
		var parts = new List<string>();
		var label = t.GetComponent<Text>();
		if (label != null && label.enabled) parts.Add("text=\"" + label.text + "\"");
		var image = t.GetComponent<Image>();
		if (image != null && image.sprite != null) parts.Add("sprite=" + image.sprite.name);
		var field = t.GetComponent<InputField>();
		if (field != null) parts.Add("input=\"" + field.text + "\"");
		var toggle = t.GetComponent<AY_Toggle>();
		if (toggle != null) parts.Add(toggle.isOn ? "on" : "off");
		var selectable = t.GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable) parts.Add("not interactable");
		var view = t.GetComponent<AY_DialogView>();
		if (view != null && !view.interactable) parts.Add("view disabled");
		var scroll = t.GetComponent<ScrollRect>();
		if (scroll != null) parts.Add("scroll=" + Number(scroll.horizontalNormalizedPosition));
		var group = t.GetComponent<CanvasGroup>();
		if (group != null) parts.Add("alpha=" + Number(group.alpha));
		var particles = t.GetComponent<ParticleSystem>();
		if (particles != null && particles.isPlaying) parts.Add("playing");
		var p = t.localPosition;
		if (p.x != 0 || p.y != 0) parts.Add("pos=(" + Number(p.x) + ", " + Number(p.y) + ")");
		var s = t.localScale;
		if (s.x != 1 || s.y != 1) parts.Add("scale=(" + Number(s.x) + ", " + Number(s.y) + ")");
		// Euler z lies from 0 to 360, so the modulo maps 360 to 0 and an unrotated object prints
		// no rot.
		float angle = t.localEulerAngles.z % 360;
		if (angle != 0) parts.Add("rot=" + Number(angle));

		text.Append(' ', depth * 2).Append(t.name);
		if (parts.Count > 0) text.Append("  ").Append(string.Join(" ", parts));
		text.AppendLine();
		for (int i = 0; i < t.childCount; i++) {
			if (t.GetChild(i).gameObject.activeSelf) Print(text, t.GetChild(i), depth + 1);
		}
	}

	private static bool TryNumber(string text, out float f)
	{
		// The invariant culture makes "0.5" parse the same on any locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	private static string Number(float f)
	{
		// At most two decimals are printed, trailing zeros dropped: 1.237 prints 1.24 and 2.0
		// prints 2.
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
