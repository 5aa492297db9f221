/*
 * Holds a play view's tool layer and drives its bench, sidebar and hand tip. Marking a tool done,
 * through SetToolDone or OnClickSidebarDone, ends in OnToolAllDone, which subclasses override to
 * finish the view. ReloadSidebar fills sidebarContent with icon copies and records the tool in
 * curTool for OnClickSidebarDone to mark done later. Icon clicks go first to OnClickIconHandler
 * subscribers and, when none handles them, to the sidebar's target node. kitBench is looked up
 * from layerBench on every read, so ChangeToBench changes which BenchKit the other methods use.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// The tool layer of a play view: the current bench and its tools, the sidebar of a sidebar
    /// tool, the menu and the hand tip.
    /// </summary>
    public class BaseLayerWidget : MonoBehaviour
    {
        /// <summary>
        /// Returning true marks the click as handled, so the target node is not shown.
        /// </summary>
        public delegate bool ClickIconHandler(SidebarData data, GameObject item, int index);

        public GameObject layerBench;
        public GameObject layerSidebar;
        public Transform sidebarContent;
        public MenuKit kitMenu;
        public RectTransform handTip;

        public event ClickIconHandler OnClickIconHandler;

        /// <summary>
        /// Set by ReloadSidebar and read by OnClickSidebarDone.
        /// </summary>
        protected string curTool;
        private Tween m_handTween;

        public BenchKit kitBench
        {
            get { return layerBench ? layerBench.GetComponent<BenchKit>() : null; }
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        #region bench
        public void SetToolDone(string toolName)
        {
            // An unknown tool name changes no tool, but OnToolAllDone still runs with the bench's
            // current AllDone result.
            BenchTool tool = kitBench.GetTool(toolName);
            if (tool)
            {
                tool.IsDone = true;
            }
            OnToolAllDone(kitBench.AllDone());
        }

        public virtual void OnToolAllDone(bool allDone)
        {
        }

        public void HideBench()
        {
            if (layerBench)
            {
                layerBench.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the current bench in the first half of the duration and shows the new one in the
        /// second.
        /// </summary>
        public void ChangeToBench(GameObject bench, Action callback, float duration)
        {
            GameObject old = layerBench;
            Sequence seq = DOTween.Sequence();
            // Both branches take half the duration, so the swap always lands at the midpoint. For
            // example, a duration of 1 shrinks the old bench over 0.5 seconds, swaps, then waits
            // 0.5 seconds before the callback.
            if (old)
            {
                seq.Append(old.transform.DOScale(Vector3.zero, duration / 2f));
            }
            else
            {
                seq.AppendInterval(duration / 2f);
            }
            seq.AppendCallback(() =>
            {
                if (old)
                {
                    old.SetActive(false);
                    // The scale is reset so the old bench appears at normal size if it is
                    // activated again.
                    old.transform.localScale = Vector3.one;
                }
                layerBench = bench;
                // This runs after layerBench is reassigned, because kitBench reads layerBench and
                // so now returns the new bench's kit.
                kitBench.ShowUI();
            });
            seq.AppendInterval(duration / 2f);
            seq.AppendCallback(() =>
            {
                if (callback != null) callback();
            });
        }

        /// <summary>
        /// Unlocks the bench's lockable icons without saving the unlock.
        /// </summary>
        public void UnlockBenchTool(Transform bench)
        {
            foreach (ToolIconButton icon in bench.GetComponentsInChildren<ToolIconButton>(true))
            {
                icon.Unlock(false);
            }
        }

        public virtual void UnlockAllSidebarTool()
        {
            if (layerSidebar)
            {
                UnlockBenchTool(layerSidebar.transform);
            }
        }

        public virtual void UnlockAllBenchTool()
        {
            if (layerBench)
            {
                UnlockBenchTool(layerBench.transform);
            }
        }
        #endregion bench

        #region hand tip
        public void ScaleHandTip(Vector3 worldPos)
        {
            // The previous pulse is killed first, so two loops never fight. The scale restarts at
            // 1 and then yoyos between 1 and 1.2 every half second.
            HideHandTip();
            handTip.gameObject.SetActive(true);
            handTip.position = worldPos;
            handTip.localScale = Vector3.one;
            m_handTween = handTip.DOScale(Vector3.one * 1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        public void HideHandTip()
        {
            if (m_handTween != null)
            {
                m_handTween.Kill();
                m_handTween = null;
            }
            if (handTip)
            {
                handTip.gameObject.SetActive(false);
            }
        }
        #endregion hand tip

        #region sidebar
        public void SwitchToSidebar(bool toSidebar)
        {
            if (layerBench)
            {
                // The bench and the sidebar are shown alternately: turning one on turns the other
                // off.
                layerBench.SetActive(!toSidebar);
            }
            layerSidebar.SetActive(toSidebar);
        }

        /// <summary>
        /// Loads the icons of the sidebar tool; the tool becomes the current tool.
        /// </summary>
        public void ReloadSidebar(SidebarData data)
        {
            curTool = data.name;
            // Destroy takes effect at the end of the frame, so the old icons still sit under
            // sidebarContent while the new ones are added after them.
            foreach (Transform old in sidebarContent)
            {
                Destroy(old.gameObject);
            }
            for (int i = 0; i < data.icons.Length; i++)
            {
                // The loop variable is copied so each listener captures its own index. Capturing i
                // directly would leave every listener with data.icons.Length.
                int index = i;
                GameObject item = Instantiate(data.icons[i]);
                // Instantiate adds "(Clone)" to the name, so the prefab's name is restored for
                // lookups by name.
                item.name = data.icons[i].name;
                item.transform.SetParent(sidebarContent, false);
                item.GetComponent<ToolIconButton>().onClickEvent.AddListener(() => OnClickIcon(data, item, index));
            }
        }

        private void OnClickIcon(SidebarData data, GameObject item, int index)
        {
            bool handled = false;
            if (OnClickIconHandler != null)
            {
                // h is called before "|| done", so every subscriber runs. The result is true if
                // any of them returned true; for example, returns of false and then true give
                // true, and both handlers ran.
                handled = OnClickIconHandler.GetInvocationList().Cast<ClickIconHandler>().Aggregate(false, (done, h) => h(data, item, index) || done);
            }
            if (!handled && data.targetNode)
            {
                data.targetNode.Show(index);
            }
        }

        public virtual void OnClickSidebarDone()
        {
            SwitchToSidebar(false);
            // Marks done the tool named by the last ReloadSidebar.
            SetToolDone(curTool);
        }

        public void HideSidebar()
        {
            if (layerSidebar)
            {
                layerSidebar.SetActive(false);
            }
        }
        #endregion sidebar

        /// <summary>
        /// A sidebar tool came back after being dropped on its target.
        /// </summary>
        protected virtual void OnSidebarToolBack(UGUIDrag drager)
        {
        }

        internal void SidebarToolBack(UGUIDrag drager)
        {
            // The internal entry lets code in this assembly fire the protected hook that
            // subclasses override.
            OnSidebarToolBack(drager);
        }
    }
}
