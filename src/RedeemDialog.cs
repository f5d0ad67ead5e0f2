/*
 * Collects a redeem code and filters it as it is typed to uppercase letters and digits. It then
 * submits the code to AY_Redeem with the dialog disabled and a loading indicator shown until the
 * callback arrives. Input listeners are added on load and removed on unload.
 */
using System;
using AYUI.UIFrame;
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;

public class RedeemDialog : AY_DialogView
{
	public InputField CodeInputField;
	
	public override void OnInit()
	{
		base.OnInit();
		AY_ViewUtil.TransformFullParent(rectTransform);
	}
	
	public override void OnLoad(object args)
	{
		base.OnLoad(args);

		CodeInputField.onValueChanged.AddListener(OnInputChanged);
		CodeInputField.onEndEdit.AddListener(OnInputEndEdit);
	}

	public override void OnUnload()
	{
		base.OnUnload();
		
		CodeInputField.onValueChanged.RemoveListener(OnInputChanged);
		CodeInputField.onEndEdit.RemoveListener(OnInputEndEdit);
	}

	protected override void NormalClose()
	{
		// The _closing flag makes repeated close requests raise onBeginClose and call CloseDialog
		// only once.
		if (!_closing)
		{
			_closing = true;
			onBeginClose.Invoke(closeDetail);
			viewManager.CloseDialog(viewName, AY_EffectType.None);
		}
	}
	
	private void OnInputEndEdit(string s)
	{
		if (CodeInputField.placeholder != null)
		{
			if (string.IsNullOrEmpty(s))
			{
				CodeInputField.placeholder.enabled = true;
			}
		}
	}
	
	private void OnInputChanged(string input)
	{
		if (string.IsNullOrEmpty(input))
			return;
			
		// Letters are uppercased first and then only ASCII A–Z and 0–9 are kept, so "ab-1 c"
		// becomes "AB1C".
		string upperStr = input.ToUpper();
		string finalStr = string.Empty;

		for (int i = 0; i < upperStr.Length; i++)
		{
			var iChar = upperStr[i];
			
			if ((iChar >= 'A' && iChar <= 'Z') || (iChar >= '0' && iChar <= '9'))
			{
				finalStr += iChar;
			}
		}
		
		// Setting text raises onValueChanged again; on that second pass the filtered string equals
		// the input, and this return ends the cycle.
		if (finalStr == input)
			return;
			
		CodeInputField.text = finalStr;
	}

	protected override void InitButton()
	{
		BtnActions.Add("btn_ExcuteRedeem", BtnExcuteRedeem);
		base.InitButton();
	}
	
	private void BtnExcuteRedeem()
	{
		string code = CodeInputField.text;
		// An empty field submits nothing and leaves the dialog enabled.
		if (code == string.Empty)
			return;
			
		SetDisable();
		AY_ViewManager.SetLoadingHud(true, 0f, false);
		AY_Redeem.FetchRedeem(code, (ret) =>
		{
			// The dialog and main view are unlocked whatever the result ret holds.
			SetEnable();
			AY_ViewManager.main.SetEnable();
			AY_ViewManager.SetLoadingHud(false);
		});		
	}
}
