/*
 * Maps the animation names "enter" and "exit", in any letter case, to the sibling grid view's item
 * enter and exit animations; other names do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using AYUI;
using AYUI.UIFrame;
using RalbeVex.Utils;

/// <summary>
/// 列表项进场/退场动画
/// </summary>
[RequireComponent(typeof(AY_GridView))]
public class GridViewEffect : MonoBehaviour, IAY_AnimClip {

	#region IAY_AnimClip
	public void Play(string animName)
	{
		var grid = GetComponent<AY_GridView>();
		if(grid != null) {
			if(animName.ToLower() == "enter") {
				grid.PlayItemsEnterAnim();
			}
			else if(animName.ToLower() == "exit") {
				grid.PlayItemsExitAnim();
			}
		}
	}
	#endregion
}
