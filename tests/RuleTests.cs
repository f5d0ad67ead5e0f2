/*
 * Checks the rules and edge cases behind the dialogs: counters, bounds, per-build product sets,
 * error paths, animations and the event bus. Most tests drive the same fresh scene as the job
 * tests through host commands; a few change a prefab first, by reflection or by editing its page
 * list, so the view opened afterwards carries that change. The last test runs the program as a
 * separate process twice on the test's data folder, so what one run saves is seen by the next.
 */
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AYUI.UIFrame;
using RalbeVex.Public;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
	/// <summary>
	/// Each tap is a separate click command with no time passing between them.
	/// </summary>
	private void Tap(string name, int times)
	{
		for (int i = 0; i < times; i++) Run("click " + name);
	}

	[Fact]
	public void Rating_restarts_at_five_on_each_open_and_reports_back_and_x_with_the_open_count()
	{
		// Releasing on Star1 sets 1 star, and back reports it with open count 1; each later open
		// starts again at 5 stars while the count goes on to 2 and 3.
		Run("open RateDialog", "down Star1", "up Star1", "back");
		Assert.Equal("", TopDialog);
		// The 0.4 s wait lets the closed dialog finish leaving before it is opened again.
		Run("open RateDialog", "click btn_CloseDialog", "wait 0.4", "open RateDialog", "click btn_OK");
		Assert.Equal(new[] { "AY_GTA RateStar: 1, 1, btn_back", "AY_GTA RateStar: 5, 2, btn_x", "AY_GTA RateStar: 5, 3, Btn_OK" },
			log.Where(l => l.StartsWith("AY_GTA RateStar:")));
		// OK with the default 5 stars leads to RateAppDialog, unlike the mail dialog after 4.
		Assert.Equal("RateAppDialog", TopDialog);
	}

	[Fact]
	public void Redeem_ignores_an_empty_code_and_shows_the_placeholder_once_emptied()
	{
		// Typing replaces the field's text, so the next "-" leaves it empty after filtering.
		Run("open RedeemDialog", "type CodeInput x");
		var placeholder = Get<InputField>("CodeInput").placeholder;
		Assert.False(placeholder.enabled);

		// An empty code after editing ends brings the placeholder back, and the redeem click then
		// does nothing: no hud and no AY_Redeem line.
		Run("type CodeInput -", "endedit CodeInput", "click btn_ExcuteRedeem");
		Assert.Equal("", Get<InputField>("CodeInput").text);
		Assert.True(placeholder.enabled);
		Assert.False(Hud.activeSelf);
		Assert.DoesNotContain(log, l => l.StartsWith("AY_Redeem"));
	}

	[Fact]
	public void Purchase_cancel_changes_nothing_and_success_closes_the_shop()
	{
		// 2 is a cancel, which leaves the shop open and unlocked; 0 below is a success, which
		// closes it.
		AY_IAPMgr.buyAnswer = 2;
		Run("open ShopDialog", "click btn_NoAds");
		host.Wait(.6f);
		Assert.Equal("ShopDialog", TopDialog);
		Assert.True(AY_ViewManager.main.interactable);
		Assert.False(Hud.activeSelf);

		AY_IAPMgr.buyAnswer = 0;
		Run("click btn_Buy1");
		host.Wait(.6f);
		Assert.Contains("AY_IAPMgr: buy hint_1", log);
		Assert.Equal("", TopDialog);
	}

	[Fact]
	public void Amazon_build_shows_and_buys_its_own_product_set()
	{
		// Target type 3 selects the Amazon set, where hint_1 is absent, hint_6 is the first
		// product and its title is not upper-cased.
		AY_Data.SetInt("appcfg", "target_type", 3, false);
		AY_IAPMgr.iapData["hint_6.local_title"] = "few hints";
		Run("open ShopDialog");
		Assert.Null(host.Find("hint_1"));
		Assert.Equal("$--", Get<Text>("hint_6").text);
		Assert.Equal("few hints", Get<Text>("Title1").text);

		Run("click btn_Buy1");
		host.Wait(.6f);
		Assert.Contains("AY_IAPMgr: buy hint_6", log);
	}

	[Fact]
	public void Cheat_button_needs_thirty_taps_within_fifteen_seconds_of_the_first()
	{
		Run("goto SettingDialog");
		Assert.Null(host.Find("btn_CheatDialog"));
		// 29 taps and then a 16 s pause, 30 more taps still leave it hidden; one more tap shows
		// it, so the tap that finds the window past gives no count toward the new thirty.
		Tap("btn_Cheat", 29);
		host.Wait(16);
		Tap("btn_Cheat", 30);
		Assert.Null(host.Find("btn_CheatDialog"));

		Tap("btn_Cheat", 1);
		Run("click btn_CheatDialog");
		Assert.Equal("CheatDialog", TopDialog);
	}

	[Fact]
	public void Sound_toggle_mutes_silently_and_clicks_when_turned_on()
	{
		Run("goto SettingDialog", "click SoundToggle");
		// Muting sets soundMute and plays no click; turning sound on plays the button click.
		Assert.True(AY_AudioMgr.soundMute);
		Assert.Equal("SOUND OFF", Get<Text>("SoundText").text);
		Assert.DoesNotContain(log, l => l.StartsWith("AudioSource"));

		Run("click SoundToggle");
		Assert.Equal("SOUND ON", Get<Text>("SoundText").text);
		Assert.Contains("AudioSource: playing OnButtonClick", log);
	}

	[Fact]
	public void Logout_button_follows_the_facebook_connection()
	{
		Run("goto SettingDialog");
		// The static connector is reset in finally, since SceneTest does not reset it and a failed
		// check would leave later tests connected.
		FBHelper.FBConnector.SetConnected(true);
		try {
			Run("click btn_Logout");
			Assert.Equal("LogoutDialog", TopDialog);
		}
		finally {
			FBHelper.FBConnector.SetConnected(false);
		}
		// Once disconnected, the settings screen reached again after the logout dialog closes has
		// no logout button.
		Run("back", "wait 0.4");
		Assert.Null(host.Find("btn_Logout"));
	}

	[Fact]
	public void Slides_stay_within_the_first_and_last_page()
	{
		Run("open HowToPlayDialog");
		var slide = Get<SlideView>("SlideView");
		// Paging below page 0 stays at 0; four steps forward stop at 3, the last of four pages,
		// where the right arrow is disabled.
		slide.DoPageChange(-1);
		Assert.Equal(0, slide.currIndex);
		for (int i = 0; i < 4; i++) slide.DoPageChange(1);
		Assert.Equal(3, slide.currIndex);
		Assert.Equal("READY", Get<Text>("Title").text);
		Assert.False(Get<Button>("ArrowItem_1").interactable);
	}

	[Fact]
	public void Tutorial_without_a_right_arrow_still_follows_the_page()
	{
		var tutorial = Prefab("TutorialDialog").GetComponent<TutorialView>();
		// The private arrow field is nulled on the prefab before the open, so the tutorial must
		// page and show its close button without a right arrow.
		typeof(TutorialView).GetField("rightArrowBtn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tutorial, null);
		Run("open TutorialDialog", "down SlideView 500 640", "up SlideView 500 640");
		Assert.Equal("HINTS", Get<Text>("Title").text);
		Assert.Equal("DotOn", Get<Image>("BarItem_1").sprite.name);
		Assert.True(Find("btn_CloseDialog").activeSelf);
	}

	[Fact]
	public void A_one_page_slide_snaps_back_to_its_page()
	{
		// Removing three of the four pages leaves one, so the tap below has no page to move to and
		// the view snaps back to 0.
		Prefab("HowToPlayDialog").Find("SlideView").GetComponent<SlideView>().items.RemoveRange(1, 3);
		Run("open HowToPlayDialog", "down SlideView 500 640", "up SlideView 500 640", "wait 0.2");
		Assert.Equal(0f, Get<ScrollRect>("SlideView").horizontalNormalizedPosition);
	}

	[Fact]
	public void Tutorial_hides_close_and_pulses_the_right_arrow_on_the_first_page_only()
	{
		// On the first page the close button is hidden and the right arrow pulses, so its scale is
		// not 1; moving on shows the close button and stops the pulse.
		Run("open TutorialDialog", "wait 0.2");
		Assert.Null(host.Find("btn_CloseDialog"));
		Assert.NotEqual(1f, Find("ArrowItem_1").transform.localScale.x);

		Run("click ArrowItem_1");
		Assert.True(Find("btn_CloseDialog").activeSelf);
		Assert.Equal(1f, Find("ArrowItem_1").transform.localScale.x);
	}

	[Fact]
	public void Back_closes_only_the_top_dialog_and_a_view_closes_once()
	{
		// Back with no dialog open must be accepted without a complaint.
		Run("back", "open StackDialog", "open StackDialog");
		var top = host.TopView();
		int closes = 0;
		top.onBeginClose.AddListener(detail => closes++);
		// Sent twice, NormalClose fires onBeginClose once, so a second close on a view already
		// closing is ignored.
		top.SendMessage("NormalClose");
		top.SendMessage("NormalClose");
		Assert.Equal(1, closes);
		Assert.Single(AY_ViewManager.main.GetCurrViews());

		// Back closes only SwipeDialog, the top one, leaving StackDialog on top.
		Run("open SwipeDialog", "back");
		Assert.Equal("StackDialog", TopDialog);
	}

	[Fact]
	public void An_unknown_view_logs_an_error_and_changes_nothing()
	{
		// Both open and goto log the error, hence a count of 2, and RateDialog stays on top.
		Run("open RateDialog", "open Nope", "goto Nope");
		Assert.Equal(2, log.Count(l => l == "Error: AY_ViewManager: no view named Nope"));
		Assert.Equal("RateDialog", TopDialog);
		// A missing object makes host.Run return its complaint instead of null.
		Assert.Equal("no active object named Star9 in the top view", host.Run("down Star9"));
	}

	[Fact]
	public void Screen_change_slides_the_new_screen_in_from_the_right_and_drops_the_old()
	{
		// Kept from before the change, to check that the old screen is destroyed after the slide.
		var home = host.TopView();
		Run("goto SettingDialog");
		var setting = host.TopView();
		// During the change the new screen is to the right of center and the old one to the left.
		Assert.True(setting.transform.localPosition.x > 0 && home.transform.localPosition.x < 0);

		host.Wait(.4f);
		Assert.Equal(0f, setting.transform.localPosition.x);
		// A destroyed Unity object compares as false.
		Assert.False(home);
	}

	[Fact]
	public void Shop_title_zooms_in_from_two_and_a_half_and_the_hud_spinners_turn()
	{
		Run("open ShopDialog");
		Assert.Equal(2.5f, Find("TitleText").transform.localScale.x);
		host.Wait(.6f);
		Assert.Equal(1f, Find("TitleText").transform.localScale.x);

		Run("click btn_Buy2");
		var spinner = Hud.transform.Find("Spinner");
		var steps = Hud.transform.Find("StepSpinner");
		// Spinner turns smoothly; StepSpinner turns only in whole steps of 45 degrees and has made
		// at least one by 0.2 s.
		float turned = spinner.localEulerAngles.z;
		host.Wait(.2f);
		Assert.True(spinner.localEulerAngles.z > turned);
		Assert.Equal(0f, steps.localEulerAngles.z % 45);
		Assert.True(steps.localEulerAngles.z >= 45);
		host.Wait(.5f);
	}

	private int m_Calls;
	private void Count() { m_Calls++; }
	/// <summary>
	/// Static, so it has no target object and RemoveListenerOfObject leaves it in place.
	/// </summary>
	private static void CountStatic() { }

	[Fact]
	public void Event_bus_runs_a_twice_added_listener_twice_and_remove_by_object_skips_static_ones()
	{
		var bus = AY_EventDispatcher.Instance;
		bus.AddListener("rules", Count);
		// The same handler added twice runs twice per dispatch; RemoveListener removes one of the
		// two, so one more dispatch brings the count to 3.
		bus.AddListener("rules", Count);
		bus.AddListener("rules", CountStatic);
		bus.Dispatch("rules");
		Assert.Equal(2, m_Calls);

		bus.RemoveListener("rules", Count);
		bus.Dispatch("rules");
		Assert.Equal(3, m_Calls);
		bus.RemoveListenerOfObject(this);
		bus.Dispatch("rules");
		Assert.Equal(3, m_Calls);
		Assert.True(bus.HasListener("rules", CountStatic));
		bus.RemoveListener("rules", CountStatic);
		// Dispatching a name that was never added must not throw.
		bus.Dispatch("never added");
	}

	[Fact]
	public void The_rating_count_and_the_sound_switch_last_across_runs()
	{
		// One command per line on standard input; show prints the view, including the sound
		// toggle's state.
		const string input = "open RateDialog\nclick btn_CloseDialog\ngoto SettingDialog\nshow\nclick SoundToggle\n";
		var first = RunHost(input);
		Assert.Contains("AY_GTA RateStar: 5, 1, btn_x", first);
		Assert.Contains("SoundToggle  on", first);

		// The second run uses the same data folder, so the open count goes on to 2 and the sound
		// is saved as off from the first run.
		var second = RunHost(input);
		Assert.Contains("AY_GTA RateStar: 5, 2, btn_x", second);
		Assert.Contains("SoundToggle  off", second);
	}

	/// <summary>
	/// A run of the program itself on this test's data folder.
	/// </summary>
	private static string RunHost(string input)
	{
		// Starts the host's own assembly under dotnet, pointed with --data at this test's data
		// folder.
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.ArgumentList.Add(typeof(Host).Assembly.Location);
		start.ArgumentList.Add("--data");
		start.ArgumentList.Add(Application.persistentDataPath);
		using (var process = Process.Start(start)) {
			process.StandardInput.Write(input);
			// Closing standard input ends the commands, so the program can finish.
			process.StandardInput.Close();
			// Output is read to its end before waiting for exit, so a full output pipe cannot
			// block the child while the test waits.
			var output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}
}
