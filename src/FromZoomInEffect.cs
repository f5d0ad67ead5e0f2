/*
 * On Start, jumps to 2.5 times scale in x and y, then after 0.1 s eases back to 1 over 0.4 s with
 * an overshooting ease.
 */
using UnityEngine;
using System.Collections;
using AYUI;

/// <summary>
/// 启动时由放大状态缩放至原尺寸
/// </summary>
public class FromZoomInEffect : MonoBehaviour {

    void Start () {
        transform.localScale = new Vector3(2.5f,2.5f,1);
        StartCoroutine(DoEffect());
    }

    private IEnumerator DoEffect() {
        yield return new WaitForSeconds(0.1f);
        AY_Tween.ScaleTo(this.gameObject, AY_Tween.Hash("x",1,"y",1,"time",0.4f,"easetype",AY_Tween.EaseType.easeOutBack));
    }

}
