/*
 * Full-screen notice whose only bound button, btn_AndroidBack, closes it through NormalClose.
 */
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using AYUI.UIFrame;

public class SizeMentionDialog : AY_DialogView
{
    public override void OnInit()
    {
        AY_ViewUtil.TransformFullParent(rectTransform);
        base.OnInit();
    }

    protected override void InitButton()
    {
        BtnActions.Add("btn_AndroidBack", NormalClose);
        base.InitButton();
    }
}
