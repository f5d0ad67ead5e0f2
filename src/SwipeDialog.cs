/*
 * Full-screen dialog whose btn_Enter closes the current top dialog with its defined effect.
 */
using RalbeVex.Public;
using AYUI.UIFrame;
using UnityEngine;
using UnityEngine.UI;

public class SwipeDialog : AY_DialogView
{
    public override void OnLoad(object args)
    {
        base.OnLoad(args);

        // Stretches to the parent after base.OnLoad on every load, rather than once in OnInit.
        AY_ViewUtil.TransformFullParent(rectTransform);
    }

    protected override void InitButton()
    {
        BtnActions.Add("btn_Enter", BtnEnter);
        base.InitButton();
    }

    private void BtnEnter()
    {
        viewManager.CloseCurrDialogByDef();
    }
}
