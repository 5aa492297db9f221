using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A bench of tools: its child items, found by name.
    /// </summary>
    public class BenchKit : MonoBehaviour
    {
        /// <summary>
        /// Shows the bench and pops its items in one after another.
        /// </summary>
        public void ShowUI()
        {
            gameObject.SetActive(true);
            float delay = 0f;
            foreach (Transform item in transform)
            {
                item.DOKill();
                item.localScale = Vector3.zero;
                item.DOScale(Vector3.one, 0.3f).SetDelay(delay).SetEase(Ease.OutBounce);
                delay += 0.1f;
            }
        }

        public GameObject GetItem(string itemName)
        {
            Transform item = GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == itemName);
            return item ? item.gameObject : null;
        }

        public BenchTool GetTool(string toolName)
        {
            GameObject item = GetItem(toolName);
            return item ? item.GetComponent<BenchTool>() : null;
        }

        /// <summary>
        /// True when every active tool of the bench is done.
        /// </summary>
        public bool AllDone()
        {
            return GetComponentsInChildren<BenchTool>().All(t => t.IsDone);
        }

        public void JumpItem(GameObject item, float delay)
        {
            Transform t = item.transform;
            t.DOKill();
            float y = t.localPosition.y;
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(delay);
            seq.Append(t.DOLocalMoveY(y + 20f, 0.15f));
            seq.Append(t.DOLocalMoveY(y, 0.15f).SetEase(Ease.OutBounce));
        }
    }
}
