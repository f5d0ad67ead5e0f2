/*
 * Slide item view that, on receiving SlideView option data, loads its sprite from the option's
 * source path when a stream texture loader is set.
 */
using UnityEngine;

/// <summary>
/// 教学画面-滑动卡牌item视图
/// </summary>
public class TutorialSlideItemView : NavigatorView {

	[SerializeField]
	private StreamTextureLoader m_StreamTexLoader;

	private SlideView.OptionData optionData {
		get { return data as SlideView.OptionData; }
	}

	public override void SetData(object value)
	{
		base.SetData(value);
		if(m_StreamTexLoader != null) {
			m_StreamTexLoader.spritePath = optionData.source;
			m_StreamTexLoader.Load();
		}
	}
}
