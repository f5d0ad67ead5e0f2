/*
 * Restores earlier purchases. The restore runs one frame after the view is locked and the loading
 * indicator is shown, and the dialog closes only when the restore callback reports 0.
 */
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using AYUI.UIFrame;

public class RestoreDialog : AY_DialogView
{
    /// <summary>
    /// 重写dialog基础方法
    /// </summary>
    public override void OnInit()
    {
        AY_ViewUtil.TransformFullParent(rectTransform);
        base.OnInit();
    }

    /// <summary>
    /// 绑定输入事件
    /// </summary>
    protected override void InitButton()
    {
        BtnActions.Add("btn_Restore", BtnRestore);

        base.InitButton();
    }

    private void BtnRestore()
    {
        AY_ViewManager.SetLoadingHud(true);
        viewManager.SetDisable();

        WaitForFramesDo(1, () =>
        {
            AY_ItemMgr.Restore(s =>
            {
                viewManager.SetEnable();
                AY_ViewManager.SetLoadingHud(false);
                // Any other result unlocks the view but leaves the dialog open.
                if (s == 0)
                {
                    NormalClose();
                }
            });
        });
    }
}
