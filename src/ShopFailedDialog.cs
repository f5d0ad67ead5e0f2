/*
 * After a failed purchase, offers a retry of the goods id that HintMgr recorded as failed.
 */
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using AYUI.UIFrame;

public class ShopFailedDialog : AY_DialogView
{
    private string goodsId;

    /// <summary>
    /// 重写dialog基础方法
    /// </summary>
    public override void OnInit()
    {
        AY_ViewUtil.TransformFullParent(rectTransform);
        
        // Read once at init, so this dialog retries the goods id current when it opened.
        goodsId = HintMgr.BuyFailedGoodsId;

        base.OnInit();
    }

    /// <summary>
    /// 绑定输入事件
    /// </summary>
    protected override void InitButton()
    {
        BtnActions.Add("btn_StoreTryAgain", BtnStoreTryAgain);

        base.InitButton();
    }

    private void BtnStoreTryAgain()
    {
        // Closes itself, locks the main view and shows the loading indicator; the retry runs one
        // frame later.
        viewManager.CloseCurrDialog(AY_EffectType.None);
        AY_ViewManager.main.SetDisable();

        AY_ViewManager.SetLoadingHud(true);
        GameUtils.WaitForFramesDo(1, () =>
        {
            HintMgr.TryBuyAgain(goodsId);
        });
    }
}
