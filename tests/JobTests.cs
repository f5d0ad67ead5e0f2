/*
 * Drives the game's dialogs through the host's text commands, one user task per test, and checks
 * what the top view shows, which dialog is on top and which log lines were collected. Each test
 * starts on the fresh scene, data folder and billing defaults that SceneTest sets up. Run sends
 * commands such as open, click, down, type and wait, and fails on any complaint; host.Wait moves
 * time on so that delayed answers from billing, redeem and animations arrive. An empty TopDialog
 * means no dialog is open over the screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AYUI.UIFrame;
using RalbeVex.Public;

/// <summary>
/// One test a job, run through the host as a user runs it.
/// </summary>
public class JobTests : SceneTest
{
	/// <summary>
	/// Counts how many of Star1 to Star5 show the sprite named YellowStar; after "down Star2" that
	/// is 2.
	/// </summary>
	private int YellowStars()
	{
		return Enumerable.Range(1, 5).Count(i => Get<Image>("Star" + i).sprite.name == "YellowStar");
	}

	[Fact]
	public void Rate_drag_across_the_stars_then_ok_reports_and_asks_for_mail()
	{
		// Pressing on Star2 lights stars 1 and 2 at once, before any release.
		Run("open RateDialog", "down Star2");
		Assert.Equal(2, YellowStars());
		// Dragging onto Star4 and releasing there sets 4; entering Star5 after the release leaves
		// it at 4.
		Run("enter Star4", "up Star4", "enter Star5");
		Assert.Equal(4, YellowStars());

		Run("click btn_OK");
		Assert.Equal("SendEmailDialog", TopDialog);
		// The fields are the stars, how many times the dialog has been opened (1 here) and the
		// button; with 4 stars OK leads to the mail dialog, while 5 stars leads to RateAppDialog
		// in the rule tests.
		Assert.Contains("AY_GTA RateStar: 4, 1, Btn_OK", log);
	}

	[Fact]
	public void Feedback_mail_send_closes_and_sends_the_support_mail()
	{
		Run("open SendEmailDialog", "click btn_SendEmailWin");
		Assert.Equal("", TopDialog);
		Assert.Contains("AY_RalbeVex: would open the support mail", log);
		Assert.Contains("AY_GTA RateStar2: SendEmailDialog, btn_SendEmailWin", log);
	}

	[Fact]
	public void Redeem_filters_the_code_and_holds_the_dialog_until_the_server_answers()
	{
		// The typed "ab-1 c" is kept as "AB1C": letters are upper-cased, and the hyphen and the
		// space are dropped.
		Run("open RedeemDialog", "type CodeInput ab-1 c");
		Assert.Equal("AB1C", Get<InputField>("CodeInput").text);

		Run("click btn_ExcuteRedeem");
		// Taken before the wait, so the same dialog's interactable flag can be checked again once
		// the answer arrives.
		var dialog = host.TopView();
		Assert.True(Hud.activeSelf);
		Assert.False(dialog.interactable);
		// While redeeming, the hud is up without its Mask child and only this dialog is locked.
		Assert.False(Hud.transform.Find("Mask").gameObject.activeSelf);

		// By 0.6 s the redeem answer has come back as not valid, and the hud and the lock are
		// gone.
		host.Wait(.6f);
		Assert.False(Hud.activeSelf);
		Assert.True(dialog.interactable);
		Assert.Contains("AY_Redeem: AB1C is not valid", log);
	}

	[Fact]
	public void Remove_ads_locks_input_while_buying_and_a_failure_opens_the_failed_dialog()
	{
		Run("open RemoveAdsDialog");
		// With iapData cleared by SceneTest, the price falls back to "$--".
		Assert.Equal("$--", Get<Text>("PriceText").text);

		// During the purchase the view manager refuses input, so the close click is accepted as a
		// command but leaves the dialog on top.
		Run("click btn_BuyNoAds", "click btn_CloseDialog");
		Assert.False(AY_ViewManager.main.interactable);
		Assert.True(Hud.activeSelf);
		Assert.Equal("RemoveAdsDialog", TopDialog);

		host.Wait(.6f);
		Assert.Contains("AY_IAPMgr: buy noads", log);
		// buyAnswer 1, set by SceneTest, is a failure; 2 cancels and 0 succeeds in the rule tests.
		Assert.Equal("ShopFailedDialog", TopDialog);
		Assert.True(AY_ViewManager.main.interactable);
		Assert.False(Hud.activeSelf);
	}

	[Fact]
	public void Shop_shows_the_store_data_and_buys_the_mapped_hint()
	{
		// Store data is keyed "<product>.localized_price" and "<product>.local_title"; this build
		// upper-cases the title.
		AY_IAPMgr.iapData["hint_2.localized_price"] = "$0.99";
		AY_IAPMgr.iapData["hint_2.local_title"] = "few hints";
		Run("open ShopDialog");
		Assert.Equal("$0.99", Get<Text>("hint_2").text);
		Assert.Equal("FEW HINTS", Get<Text>("Title2").text);
		// Products with no store data show "$--" and "--".
		Assert.Equal("$--", Get<Text>("hint_1").text);
		Assert.Equal("--", Get<Text>("Title1").text);
		Assert.Null(host.Find("hint_7"));
		// Items start shrunk and reach full size by 0.5 s.
		Assert.True(Find("Item1").transform.localScale.x < 1);

		host.Wait(.5f);
		Assert.Equal(1, Find("Item1").transform.localScale.x);
		// In the default build btn_Buy3 buys hint_3; the Amazon build maps btn_Buy1 to hint_6
		// instead.
		Run("click btn_Buy3");
		host.Wait(.6f);
		Assert.Contains("AY_IAPMgr: buy hint_3", log);
		Assert.Equal("ShopFailedDialog", TopDialog);
	}

	[Fact]
	public void Purchase_failed_try_again_buys_the_failed_product_again()
	{
		Run("open ShopDialog", "click btn_Buy5");
		host.Wait(.6f);
		// Cleared so the check below sees only the lines of the retry.
		log.Clear();

		// Try again closes the failed dialog at once, bringing the shop back on top, then buys
		// hint_5, the product that failed.
		Run("click btn_StoreTryAgain");
		Assert.Equal("ShopDialog", TopDialog);
		host.Wait(.6f);
		// "answers 1" is the failure answer, so the retry fails as well.
		Assert.Equal(new[] { "AY_IAPMgr: buy hint_5", "AY_IAPMgr: hint_5 answers 1" }, log);
		Assert.Equal("ShopFailedDialog", TopDialog);
	}

	[Fact]
	public void Restore_stays_open_when_not_restored_and_closes_when_restored()
	{
		Run("open RestoreDialog", "click btn_Restore");
		Assert.True(Hud.activeSelf);
		Assert.False(AY_ViewManager.main.interactable);
		host.Wait(.6f);
		Assert.Equal("RestoreDialog", TopDialog);
		Assert.True(AY_ViewManager.main.interactable);

		// 0 means restored; with the default 1 the dialog stays open but unlocks input.
		AY_ItemMgr.restoreAnswer = 0;
		Run("click btn_Restore");
		host.Wait(.6f);
		Assert.Equal("", TopDialog);
	}

	[Fact]
	public void Settings_show_the_version_and_the_redeem_button_and_go_home()
	{
		Run("goto SettingDialog");
		Assert.Equal("VERSION 1.0.0", Get<Text>("VerText").text);
		Assert.True(Find("btn_Redeem").activeSelf);
		// No logout button while Facebook is not connected, as it is by default.
		Assert.Null(host.Find("btn_Logout"));

		Run("click btn_SendEmailConfig");
		Assert.Equal(new[] { "AY_GTA Set: btn_SendEmailConfig", "AY_RalbeVex: would open the support mail" }, log);
		Run("click btn_Redeem");
		// Both the redeem and the how-to-play dialog appear only after a short delay, hence the
		// waits of 0.15 s.
		host.Wait(.15f);
		Assert.Equal("RedeemDialog", TopDialog);
		Run("click btn_CloseDialog", "click btn_HTPSetting");
		host.Wait(.15f);
		Assert.Equal("HowToPlayDialog", TopDialog);
		Run("back", "click btn_ToAppConfig");
		Assert.Equal("RateDialog", TopDialog);
		// The 0.4 s waits let the dialog close and the screen change finish before the next
		// command or check.
		Run("back", "wait 0.4", "click btn_OutSetting", "wait 0.4");
		Assert.Equal("HomeScreen", host.TopView().viewName);
	}

	[Fact]
	public void Notices_close_by_their_own_buttons()
	{
		Run("open SizeMentionDialog", "click btn_AndroidBack");
		Assert.Equal("", TopDialog);

		// StackDialog opens over RateDialog, and its Enter button closes only itself.
		Run("open RateDialog", "open StackDialog", "click btn_Enter");
		Assert.Equal("RateDialog", TopDialog);
	}

	[Fact]
	public void How_to_play_pages_by_tap_swipe_and_arrows()
	{
		Run("open HowToPlayDialog");
		Assert.Equal("HOW TO PLAY", Get<Text>("Title").text);
		// Checked before paging, when the last page's image has its Page3 sprite.
		Assert.Equal("Page3", Find("ItemView_Page3").transform.Find("Image").GetComponent<Image>().sprite.name);

		// A tap with no movement moves one page on, from page 0 to page 1, titled HINTS, and moves
		// the lit dot with it.
		Run("down SlideView 500 640", "up SlideView 500 640");
		Assert.Equal("HINTS", Get<Text>("Title").text);
		Assert.Equal("DotOn", Get<Image>("BarItem_1").sprite.name);
		Assert.Equal("Dot", Get<Image>("BarItem_0").sprite.name);

		// The wait lets the last page change settle; then a drag of 200 units to the left with the
		// view scrolled to 0.6 lands on page 2, titled SOUND.
		Run("wait 0.5", "down SlideView 500 640", "scroll SlideView 0.6", "up SlideView 300 640");
		Assert.Equal("SOUND", Get<Text>("Title").text);
		// The left arrow steps back to page 1, whose text is shown, and stays usable since page 1
		// is not the first page.
		Run("click ArrowItem_0");
		Assert.Equal("Stuck? Buy hints in the shop.", Get<Text>("Content").text);
		Assert.True(Get<Button>("ArrowItem_0").interactable);
	}

	[Fact]
	public void View_effects_bubbles_reveal_and_drift_and_particles_burst_after_the_enter()
	{
		Run("open RateAppDialog");
		var bubbles = Find("Bubbles").transform;
		var particles = host.TopView().transform.Find("Particles").gameObject;
		Assert.False(particles.activeSelf);
		// Particles start hidden and bubbles start fully transparent.
		Assert.Equal(0f, bubbles.GetChild(0).GetComponent<CanvasGroup>().alpha);

		// The particles burst by 0.35 s after the open and are gone by 1.55 s.
		host.Wait(.35f);
		Assert.True(particles.activeSelf && particles.GetComponent<ParticleSystem>().isPlaying);
		host.Wait(1.2f);
		Assert.False(particles.activeSelf);
		// Taken once the bubbles have faded in, to show that the sixth keeps moving.
		var drift = bubbles.GetChild(5).localPosition;
		host.Wait(1f);
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(1f, bubbles.GetChild(i).GetComponent<CanvasGroup>().alpha));
		Assert.NotEqual(drift.x, bubbles.GetChild(5).localPosition.x);

		Run("click btn_CloseDialog");
		host.Wait(.05f);
		// Closing starts fading the bubbles out right away.
		Assert.True(bubbles.GetChild(0).GetComponent<CanvasGroup>().alpha < 1);
	}

	/// <summary>
	/// Starts as "none" rather than null, so a dispatch without data that sets null can be told
	/// apart from no dispatch.
	/// </summary>
	private object m_EventData = "none";
	private int m_EmptyCalls;
	/// <summary>
	/// Handler that takes the event and keeps its data; OnEmpty is the form with no argument.
	/// </summary>
	private void OnEvent(AY_Event evt) { m_EventData = evt.data; }
	private void OnEmpty() { m_EmptyCalls++; }

	[Fact]
	public void Event_bus_adds_dispatches_and_removes()
	{
		var bus = AY_EventDispatcher.Instance;
		bus.AddListener("hint_used", OnEvent);
		bus.AddListener("hint_used", OnEmpty);
		Assert.True(bus.HasListener("hint_used", OnEvent));

		bus.Dispatch("hint_used", 42);
		Assert.Equal(42, m_EventData);
		bus.Dispatch("hint_used");
		// Dispatch without data delivers null, and OnEmpty has run for both dispatches.
		Assert.Null(m_EventData);
		Assert.Equal(2, m_EmptyCalls);

		// Declared first so the lambda can name itself and remove itself while being dispatched.
		AY_EmptyHandler once = null;
		once = () => bus.RemoveListener("first_hint", once);
		bus.AddListener("first_hint", once);
		bus.AddListener("first_hint", OnEmpty);
		bus.Dispatch("first_hint");
		// OnEmpty still runs after the removal in the same dispatch, bringing the count to 3.
		Assert.Equal(3, m_EmptyCalls);

		bus.RemoveListener("hint_used", OnEvent);
		Assert.False(bus.HasListener("hint_used", OnEvent));
		// Drops every listener whose target is this test object, such as OnEmpty on hint_used.
		bus.RemoveListenerOfObject(this);
		Assert.False(bus.HasListener("hint_used", OnEmpty));
		bus.Dispatch("hint_used", 1);
		Assert.Equal(3, m_EmptyCalls);
		Assert.Null(m_EventData);
	}

	[Fact]
	public void Log_switch_passes_messages_warnings_and_errors_only_once_enabled()
	{
		// With logging off, messages, warnings and errors alike leave no line.
		AY_Debug.SetLogEnable(false);
		AY_Debug.Log("m");
		AY_Debug.LogWarningFormat("w{0}", 1);
		AY_Debug.LogError("e");
		Assert.Empty(log);

		AY_Debug.SetLogEnable(true);
		AY_Debug.Log("m");
		AY_Debug.LogWarningFormat("w{0}", 1);
		AY_Debug.LogError("e");
		// Warnings and errors arrive with the type prefix that SceneTest's OnLog adds.
		Assert.Equal(new[] { "m", "Warning: w1", "Error: e" }, log);
	}
}
