/// <summary>
/// 处理点击More Game按钮效果与事件
/// </summary>
using UnityEngine;
using DG.Tweening;
using WFrame;

public class MoreGameAnim : MonoBehaviour
{
    // 放大比例
    public float changeScale = 0.07f;
    // 动画时长
    public float during = 0.4f;


    private float _baseScale;

    void Update()
    {

        if (Input.touchCount < 2 && Input.GetMouseButtonDown(0) && !InputUtil.CheckMouseOnUI() && IsInputHitMoregame())
        {
            AudioManager.Instance.PlaySoundEffect("UI/button_common", 1f, 0f);
            // Base scale is captured on the first tap only, before any tween runs, so taps during
            // the animation never read an enlarged scale.
            if (_baseScale == 0)
            {
                _baseScale = transform.localScale.x;
            }
            // Stops the running tween so rapid taps restart from the base scale instead of
            // stacking: the sequence is targeted at the transform so that DOKill finds it.
            transform.DOKill();

            var tween = DOTween.Sequence().SetTarget(transform);
            // With base 1, changeScale 0.07 and during 0.4, it grows to 1.07 in 0.2s, then returns
            // in 0.2s.
            tween.Append(transform.DOScale(_baseScale * (1f + changeScale), during / 2));
            tween.Append(transform.DOScale(new Vector3(_baseScale, _baseScale, 1f), during / 2));
            tween.Play();
        }
    }


    /// <summary>
    /// 检测点击位置是否为Moregame
    /// </summary>
    private bool IsInputHitMoregame()
    {
        RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0, LayerMask.NameToLayer("Everything"));

        foreach (RaycastHit2D tmpHit in hit)
        {
            if (tmpHit && tmpHit.collider.gameObject == gameObject)
            {
                return true;
            }
        }
        return false;
    }
}
