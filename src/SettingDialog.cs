/*
 * Settings screen. On init it sets the visibility of the redeem, cheat and logout buttons, shows
 * the version and binds the sound toggle. Facebook connect and disconnect events keep the logout
 * button in step until unload. Most buttons log an analytics event and then open a dialog, web
 * page, mail or screen. A hidden cheat button appears after enough quick taps on btn_Cheat.
 */
using System.Collections;
using System.Collections.Generic;
using RalbeVex.Public;
using AYUI.UIFrame;
using UnityEngine;
using UnityEngine.UI;

public class SettingDialog : AY_DialogView
{
    public GameObject CheatBtn;
    public GameObject LogoutBtn;
    public GameObject RedeemBtn;

    /// <summary>
    /// Static, so once unlocked the cheat button stays visible in every later SettingDialog for the
    /// rest of the run; nothing here clears it.
    /// </summary>
    private static bool ifCheat = false;
    private int cheatCount = 0;
    /// <summary>
    /// Time.time of the first tap, which opens the counting window.
    /// </summary>
    private float timer = 0f;

    public int ShowCheatClickCount = 30;

    public AY_Toggle SoundToggle;
    public Text VerText;
    public Text SoundText;

    /// <summary>
    /// 重写dialog基础方法
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        AY_ViewUtil.TransformFullParent(rectTransform);

        // The redeem button appears only when appparams support_code_btn is positive; the default
        // 0 hides it.
        RedeemBtn.SetActive(AY_Data.GetInt("appparams", "support_code_btn", 0) > 0);

        // Applies the static flag, so a dialog opened after unlocking shows the cheat button at
        // once.
        SetCheatMode();

        // The stored ver_string fills the placeholder of the localized SettingVer format.
        VerText.text = string.Format(AY_Localization.GetText("SettingVer"), AY_Data.GetString("appcfg", "ver_string", string.Empty));

        // The toggle is on when sound plays, the inverse of soundMute.
        SoundToggle.isOn = !AY_AudioMgr.soundMute;
        UpdateSoundText();

        SoundToggle.onClick.AddListener(OnSoundToggleClick);

        // The logout button starts from the current connection state; the listeners below then
        // track changes.
        SetLogoutByConnected();

        FBHelper.onFBConnect.AddListener(OnFBConnect);
        FBHelper.onFBDisconnect.AddListener(OnFBDisconnect);
    }

    public override void OnUnload()
    {
        FBHelper.onFBConnect.RemoveListener(OnFBConnect);
        FBHelper.onFBDisconnect.RemoveListener(OnFBDisconnect);
        base.OnUnload();
    }

    /// <summary>
    /// 绑定输入事件
    /// </summary>
    protected override void InitButton()
    {
        BtnActions.Add("btn_OutSetting", BtnOutSetting);
        BtnActions.Add("btn_Cheat", BtnCheat);
        BtnActions.Add("btn_HTPSetting", BtnHowToPlay);
        BtnActions.Add("btn_Invite", BtnInvite);
        BtnActions.Add("btn_ToAppConfig", BtnToAppConfig);
        BtnActions.Add("btn_Support", BtnSupport);
        BtnActions.Add("btn_SendEmailConfig", BtnSendEmailConfig);
        BtnActions.Add("btn_Redeem", BtnRedeem);
        BtnActions.Add("btn_Logout", BtnLogout);
        BtnActions.Add("btn_CheatDialog", BtnCheatDialog);

        base.InitButton();
    }

    private void OnFBConnect()
    {
        // The null check lets layouts without a logout button work.
        if (LogoutBtn != null)
        {
            LogoutBtn.SetActive(true);
        }
    }

    private void OnFBDisconnect()
    {
        if (LogoutBtn != null)
        {
            LogoutBtn.SetActive(false);
        }
    }

    private void SetLogoutByConnected()
    {
        if (FBHelper.FBConnector.CheckConnectedAndReach())
        {
            OnFBConnect();
        }
        else
        {
            OnFBDisconnect();
        }
    }

    private void UpdateSoundText()
    {
        if (SoundText != null)
        {
            if (AY_AudioMgr.soundMute)
            {
                SoundText.text = AY_Localization.GetText("SettingSoundOff", "SOUND OFF");
            }
            else
            {
                SoundText.text = AY_Localization.GetText("SettingSoundOn", "SOUND ON");
            }
        }
    }

    private void OnSoundToggleClick(string name)
    {
        // Mute follows the toggle inversely. The click sound plays only after unmuting, so
        // switching sound off is silent.
        AY_AudioMgr.soundMute = !SoundToggle.isOn;
        UpdateSoundText();

        if (!AY_AudioMgr.soundMute)
        {
            AY_AudioMgr.PlaySound("OnButtonClick");
        }
    }

    private void BtnOutSetting()
    {
        AY_GTA.TrackeventSet("btn_OutSetting");
        viewManager.GotoScreen("HomeScreen", GetEffectParam("HomeScreen", viewName, SCREEN_FORWARD), null);
    }

    private void BtnCheat()
    {
        DealCheat();
    }   

    private void BtnHowToPlay()
    {
        AY_GTA.TrackeventSet("btn_HowToPlay");
        StartCoroutine(DelayShowHowToPlayDialog());
    }

    IEnumerator DelayShowHowToPlayDialog()
    {
        // Waits 0.1 s before logging the tutorial view and opening the dialog.
        yield return new WaitForSeconds(0.1f);
        AY_GTA.TrackeventTutorialView("howtoplay", "btn_HTPSetting");
        viewManager.PopupDialogByDef("HowToPlayDialog", null);
    }

    /// <summary>
    /// These handlers touch no instance state and are static.
    /// </summary>
    static private void BtnInvite()
    {
        AY_GTA.TrackeventSet("btn_Invite");
        FBHelper.ShowInviteDlg();
    }

    static private void BtnToAppConfig()
    {
        AY_GTA.TrackeventSet("btn_ToAppConfig");
        RateHelper.HandleRateBtnClicked("btn_ToAppConfig");
    }

    private void BtnSupport()
    {
        AY_GTA.TrackeventSet("btn_Support");
        AY_WebView.ShowSupport();
    }

    private void BtnRedeem()
    {
        AY_GTA.TrackeventSet("btn_Redeem");
        StartCoroutine(DelayShowRedeemDialog());
    }

    IEnumerator DelayShowRedeemDialog()
    {
        yield return new WaitForSeconds(0.1f);
        viewManager.PopupDialog("RedeemDialog", AY_EffectType.None, null);
    }

    private void BtnSendEmailConfig()
    {
        AY_GTA.TrackeventSet("btn_SendEmailConfig");
        AY_RalbeVex.SendSupportMail();
    }

    private void BtnLogout()
    {
        AY_GTA.TrackeventSet("btn_Logout");
        viewManager.PopupDialogByDef("LogoutDialog", null);
    }

    private void BtnCheatDialog()
    {
        viewManager.PopupDialogByDef("CheatDialog", null);
    }

    private void DealCheat()
    {
        // Counting stops once cheat mode is unlocked.
        if (!ifCheat)
        {
            // The first tap starts a 15-second window measured from timer.
            if (cheatCount == 0)
            {
                cheatCount += 1;
                timer = Time.time;
            }
            else if (Time.time - timer <= 15 && Time.time - timer >= 0)
            {
                cheatCount += 1;
            }
            else
            {
                // A late tap only resets the count, and the following tap starts a new window.
                // With the default of 30, all 30 taps must fall within 15 s of the first.
                cheatCount = 0;
            }

            if (cheatCount >= ShowCheatClickCount)
            {
                ifCheat = true;
                SetCheatMode();
            }
        }

    }

    /// <summary>
    /// Shows or hides CheatBtn from the static flag.
    /// </summary>
    private void SetCheatMode()
    {
        if (ifCheat)
        {
            OpenCheatMode();
        }
        else
        {
            CloseCheatMode();
        }

    }

    private void CloseCheatMode()
    {
        CheatBtn.SetActive(false);
    }

    private void OpenCheatMode()
    {
        CheatBtn.SetActive(true);
    }	
}
