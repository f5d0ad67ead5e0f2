/*
 * Hint-pack shop with five packs and a no-ads item. Prices and titles are filled at init from IAP
 * data. Amazon labels are used when AY_Utils.GetTargetType() returns 3, iOS/Google labels
 * otherwise, and the unused set is hidden. Each buy button logs a click, builds a goods id and
 * starts the purchase one frame after locking the view. The onBuyResult handler, subscribed from
 * load to unload, unlocks the view and closes the shop or shows ShopFailedDialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using AYUI.UIFrame;

public class ShopDialog : AY_DialogView
{
    /// <summary>
    /// The GameObject name of each label is the IAP key queried for its price and title.
    /// </summary>
    public UnityEngine.UI.Text[] PriceTagIosAndGoogle;
    public UnityEngine.UI.Text[] PriceTagAmazon;
    /// <summary>
    /// Indexed in step with whichever price array is active, so it must be at least as long as that
    /// array.
    /// </summary>
    public UnityEngine.UI.Text[] PriceTitle;

    public GameObject m_TitleText;

    /// <summary>
    /// 重写dialog基础方法
    /// </summary>
    public override void OnInit()
    {
        // Prices and the shop-view event come before base.OnInit.
        UpdatePriceTag();
        AY_GTA.TrackeventShopView(null);
        base.OnInit();
        AY_ViewUtil.TransformFullParent(rectTransform);
    }

    public override void OnLoad(object args)
    {
        base.OnLoad(args);
        HintMgr.onBuyResult.AddListener(OnBuyResult);
    }

    public override void OnUnload()
    {
        HintMgr.onBuyResult.RemoveListener(OnBuyResult);
        base.OnUnload();
    }

    /// <summary>
    /// 绑定输入事件
    /// </summary>
    protected override void InitButton()
    {
        BtnActions.Add("btn_Buy1", BtnBuy1);
        BtnActions.Add("btn_Buy2", BtnBuy2);
        BtnActions.Add("btn_Buy3", BtnBuy3);
        BtnActions.Add("btn_Buy4", BtnBuy4);
        BtnActions.Add("btn_Buy5", BtnBuy5);
        BtnActions.Add("btn_NoAds", BtnNoAds);

        base.InitButton();
    }

    private void SetShopTitle()
    {
        
    }

    private void BtnNoAds()
    {
        AY_GTA.TrackeventShopClick("btn_NoAds");
        BuyNoAds();
    }

    private void BtnBuy5()
    {
        AY_GTA.TrackeventShopClick("btn_Buy5");
        // Target type 3 passes the number as is (10 gives "hint_10"); elsewhere ConvertIapIdx maps
        // 10 to 5 ("hint_5"). Buttons 1–4 do the same with 6–9.
        if (AY_Utils.GetTargetType() == 3)
        {
            BuyHint(10);    //10 for amazon
        }
        else
        {
            BuyHint(ConvertIapIdx(10));
        }
    }

    private void BtnBuy4()
    {
        AY_GTA.TrackeventShopClick("btn_Buy4");
        if (AY_Utils.GetTargetType() == 3)
        {
            BuyHint(9);     //9 for amazon
        }
        else
        {
            BuyHint(ConvertIapIdx(9));
        }
    }

    private void BtnBuy3()
    {
        AY_GTA.TrackeventShopClick("btn_Buy3");
        if (AY_Utils.GetTargetType() == 3)
        {
            BuyHint(8);     //8 for amazon
        }
        else
        {
            BuyHint(ConvertIapIdx(8));
        }
    }

    private void BtnBuy2()
    {
        AY_GTA.TrackeventShopClick("btn_Buy2");
        if (AY_Utils.GetTargetType() == 3)
        {
            BuyHint(7);     //7 for amazon
        }
        else
        {
            BuyHint(ConvertIapIdx(7));
        }
    }

    private void BtnBuy1()
    {
        AY_GTA.TrackeventShopClick("btn_Buy1");
        if (AY_Utils.GetTargetType() == 3)
        {
            BuyHint(6);     //6 for amazon
        }
        else
        {
            BuyHint(ConvertIapIdx(6));
        }
    }

    /// <summary>
    /// Maps 6–10 to 1–5 in order; any other value passes through unchanged.
    /// </summary>
    private int ConvertIapIdx(int amazonIdx)
    {
        switch (amazonIdx)
        {
            case 10: return 5;
            case 9: return 4;
            case 8: return 3;
            case 7: return 2;
            case 6: return 1;
            default:
                return amazonIdx;
        }
    }

    private void UpdatePriceTag()
    {
        if (AY_Utils.GetTargetType() == 3)
        {
            for (int i = 0; i < PriceTagAmazon.Length; i++)
            {
                var iapData = AY_IAPMgr.GetIapData(PriceTagAmazon[i].name, "localized_price");
				var strTitle = AY_IAPMgr.GetIapData(PriceTagAmazon[i].name, "local_title");

                // "$--" and "--" stand in for a missing price or title.
                PriceTagAmazon[i].text = string.IsNullOrEmpty(iapData) ? "$--" : iapData;
				PriceTitle[i].text = string.IsNullOrEmpty(strTitle) ? "--" : strTitle;
            }

            foreach(var iosandgoogle in PriceTagIosAndGoogle)
            {
                iosandgoogle.gameObject.SetActive(false);
            }

        }
        else
        {
            for (int i = 0; i < PriceTagIosAndGoogle.Length; i++)
            {
                var iapData = AY_IAPMgr.GetIapData(PriceTagIosAndGoogle[i].name, "localized_price");
				var strTitle = AY_IAPMgr.GetIapData(PriceTagIosAndGoogle[i].name, "local_title");
                PriceTagIosAndGoogle[i].text = string.IsNullOrEmpty(iapData) ? "$--" : iapData;
							
				// Titles are uppercased only on this branch; the type-3 branch shows them as
				// returned.
				PriceTitle[i].text = string.IsNullOrEmpty(strTitle) ? "--" : strTitle.ToUpper();
            }

            foreach(var txt_amazon in PriceTagAmazon)
            {
                txt_amazon.gameObject.SetActive(false);
            }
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

    private void OnBuyResult(int feedback, int buyId)
    {
        // Releases the lock and loading indicator set by BuyHint or BuyNoAds before handling the
        // result.
        viewManager.SetEnable();
        AY_ViewManager.SetLoadingHud(false);

        if (feedback == 0) // success
        {
            // On success the shop closes only when it is the top dialog.
            if (viewManager.GetCurrDialogName().Equals(name))
            {
                viewManager.CloseDialog(name, AY_Tween.Hash("name", DIALOG_CLOSE));
            }
        }
        else if (feedback == 1) // failed
        {
            // A failure opens ShopFailedDialog with buyId only when the shop or an earlier
            // ShopFailedDialog is on top.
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

    private void BuyHint(int type)
    {
        // Type 3 gives "hint_3".
        string goodsId = "hint_" + type;

        viewManager.SetDisable();
        AY_ViewManager.SetLoadingHud(true);
		
        // The purchase starts one frame after the lock and loading indicator.
        GameUtils.WaitForFramesDo(1, () => { HintMgr.BuyHint(goodsId); });
    }

    private void BuyNoAds()
    {
        string goodsId = "noads";

        viewManager.SetDisable();
        AY_ViewManager.SetLoadingHud(true);

        GameUtils.WaitForFramesDo(1, () => { HintMgr.BuyHint(goodsId); });
    }
}
