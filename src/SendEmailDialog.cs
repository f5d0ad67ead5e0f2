/*
 * Follow-up dialog for a low rating that offers to send an email. Its opening and each exit (back,
 * send, close) are reported to analytics under the view name.
 */
using RalbeVex.Public;
using AYUI.UIFrame;
using UnityEngine;
using UnityEngine.UI;

public class SendEmailDialog : AY_DialogView
{
    public override void OnInit()
    {
        AY_ViewUtil.TransformFullParent(rectTransform);
        base.OnInit();
        AY_GTA.TrackeventRateStar2(viewName, "enter_screen");
    }

    protected override void InitButton()
    {
        BtnActions.Add("btn_SendEmailWin", BtnSendEmailWin);
        BtnActions.Add("btn_CloseDialog", BtnCloseDialog);
        base.InitButton();
    }

    protected override void OnAndroidBackClick()
    {
        AY_GTA.TrackeventRateStar2(viewName, "btn_back");
        base.OnAndroidBackClick();
    }

    private void BtnSendEmailWin()
    {
        // The dialog closes before RateHelper handles the email step, and the analytics event
        // follows both.
        viewManager.CloseCurrDialog(AY_EffectType.None);
        RateHelper.HandleEmailBtnClickedWithRate();


        AY_GTA.TrackeventRateStar2(viewName, "btn_SendEmailWin");
    }

    private void BtnCloseDialog()
    {
        NormalClose();
        AY_GTA.TrackeventRateStar2(viewName, "btn_x");
    }
}
