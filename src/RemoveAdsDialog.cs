/*
 * Offers the no-ads purchase at its localized store price. The button locks the view, shows the
 * loading indicator and starts the purchase through HintMgr a frame later. The result event,
 * subscribed from load to unload, then unlocks the view and either closes the dialog or shows
 * ShopFailedDialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using AYUI.UIFrame;

public class RemoveAdsDialog : AY_DialogView
{
    [SerializeField] private Text m_RemoveAdsTxt;
    public override void OnLoad(object args)
    {
        base.OnLoad(args);
		
		if (m_RemoveAdsTxt)
		{
			var noAdsPrice = AY_IAPMgr.GetIapData("noads", "localized_price");
			// "$--" stands in when the store returns no price.
			m_RemoveAdsTxt.text = string.IsNullOrEmpty(noAdsPrice) ? "$--" : noAdsPrice;
		}
		
        HintMgr.onBuyResult.AddListener(OnBuyResult);
    }

    protected override void InitButton()
    {
        BtnActions.Add("btn_BuyNoAds", OnBtnBuyNoAdsClick);
        base.InitButton();
    }

    public override void OnUnload()
    {
        HintMgr.onBuyResult.RemoveListener(OnBuyResult);
        base.OnUnload();
    }

    /// <summary>
    /// Runs for every purchase result while this dialog is loaded. It first releases the lock and
    /// loading indicator set by OnBtnBuyNoAdsClick.
    /// </summary>
    private void OnBuyResult(int feedback, int buyId)
    {
        viewManager.SetEnable();
        AY_ViewManager.SetLoadingHud(false);
		
        if (feedback == 0) // success
        {
            // On success the dialog closes only if it is the top dialog.
            if (viewManager.GetCurrDialogName().Equals(name))
            {
                viewManager.CloseDialog(name, AY_Tween.Hash("name", DIALOG_CLOSE));
            }
        }
        else if (feedback == 1) // failed
        {
            // A failure opens ShopFailedDialog with buyId only when this dialog, or an earlier
            // ShopFailedDialog, is on top.
            if (viewManager.GetCurrDialogName().Equals(name) || viewManager.GetCurrDialogName().Equals("ShopFailedDialog"))
            {
                viewManager.PopupDialogByDef("ShopFailedDialog", buyId);
            }
        }
        else if (feedback == 2) // cancelled
        {
            //nothing
        }
    }

    private int GetShopFailedDlgCount()
    {
        // Counts the open views named ShopFailedDialog.
        var views = viewManager.GetCurrViews();
        int cnt = 0;
        for (int i = 0; i < views.Length; i++)
        {
            if (views[i].viewName == "ShopFailedDialog")
            {
                cnt++;
            }
        }

        return cnt;
    }

    private void OnBtnBuyNoAdsClick()
    {
        string goodsId = "noads";

        viewManager.SetDisable();
        AY_ViewManager.SetLoadingHud(true);

        // The purchase starts one frame after the view is locked and the loading indicator is
        // shown.
        GameUtils.WaitForFramesDo(1, () => { HintMgr.BuyHint(goodsId); });
    }
}
