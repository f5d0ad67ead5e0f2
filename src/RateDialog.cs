/*
 * Shows a five-star rating dialog. Pressing a star selects it, and dragging over other stars while
 * the pointer is still down changes the selection. OK then leads to the email or the app-rating
 * dialog, depending on the score. Each load adds one to a stored pop counter, and the OK, back and
 * close paths each report that counter with the selected level to analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using AYUI.UIFrame;

public class RateDialog : AY_DialogView
{
    public RateStarTrigger[] triggers;
    public Image[] RateStar;
    public Sprite WhiteStar;
    public Sprite YellowStar;
	

    private bool m_isClicked;
    /// <summary>
    /// OnLoad resets this to five through SetStarLevel, so a dialog left without touching any star
    /// reports a rating of five.
    /// </summary>
    private int selectedLevel = 5;


    public override void OnInit()
    {
        base.OnInit();
        AY_ViewUtil.TransformFullParent(rectTransform);
    }

    public override void OnLoad(object args)
    {
        // The counter is raised before anything else, so the value read on exit includes this
        // showing: on the third showing every exit reports 3.
        AY_Data.SetInt("apprecorder", "RateBPopTime", AY_Data.GetInt("apprecorder", "RateBPopTime", 0) + 1, true);
        base.OnLoad(args);

        for (int i = 0; i < triggers.Length; i++)
        {
            // A reused view is loaded again: drop the listeners of the earlier load first.
            triggers[i].onEnter.RemoveListener(OnStarEnter);
            triggers[i].onDown.RemoveListener(OnStarDown);
            triggers[i].onUp.RemoveListener(OnStarUp);
            triggers[i].onEnter.AddListener(OnStarEnter);
            triggers[i].onDown.AddListener(OnStarDown);
            triggers[i].onUp.AddListener(OnStarUp);
        }

        SetStarLevel(5);
    }

    protected override void InitButton()
    {
        BtnActions.Add("btn_OK", BtnOK);
        base.InitButton();
    }

    private void SetStarLevel(int level)
    {
        for (int i = 0; i < 5; i++)
        {
            // Stars whose index is below level turn yellow and the rest white; level 3 lights
            // RateStar[0] to RateStar[2]. The loop needs at least five images in RateStar.
            RateStar[i].sprite = (i < level) ? YellowStar : WhiteStar;
        }
        selectedLevel = level;
    }

    private void OnStarEnter(string name)
    {
        // Only movement with the pointer held down changes the rating; OnStarDown sets the flag
        // and OnStarUp clears it.
        if (!m_isClicked) return;

        // The last character of the trigger's name is read as the level, so "Star3" gives 3; a
        // name not ending in a digit makes int.Parse throw.
        int starIndex = int.Parse(name.Substring(name.Length - 1, 1));
        SetStarLevel(starIndex);
    }

    private void OnStarDown(string name)
    {
        m_isClicked = true;
        int starIndex = int.Parse(name.Substring(name.Length - 1, 1));
        SetStarLevel(starIndex);
    }

    private void OnStarUp(string name)
    {
        m_isClicked = false;
    }

    private void BtnOK()
    {
        viewManager.CloseCurrDialog(AY_EffectType.None);

        int popTime = AY_Data.GetInt("apprecorder", "RateBPopTime", 0);
        AY_GTA.TrackeventRateStar(selectedLevel, popTime, "Btn_OK");
        // Any score from 0 to 4 leads to the email dialog; only a full five leads to the app
        // rating dialog.
        if (selectedLevel < 5)
        {
            viewManager.PopupDialogByDef("SendEmailDialog", null);
        }
        else
        {
            viewManager.PopupDialogByDef("RateAppDialog", null);
        }

    }

    protected override void OnAndroidBackClick()
    {
        int popTime = AY_Data.GetInt("apprecorder", "RateBPopTime", 0);
        AY_GTA.TrackeventRateStar(selectedLevel, popTime, "btn_back");
        base.OnAndroidBackClick();
    }

    protected override void OnBtnCloseDialogClick()
    {
        int popTime = AY_Data.GetInt("apprecorder", "RateBPopTime", 0);
        AY_GTA.TrackeventRateStar(selectedLevel, popTime, "btn_x");
        base.OnBtnCloseDialogClick();
    }
}
