using System;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// The level menu: its items step in, and each item button reports its MenuType.
    /// </summary>
    public class MenuKit : MonoBehaviour
    {
        public ActionKit[] items = new ActionKit[0];

        public event Action<MenuType> clickItemHandler;

        public void StartItemStepIn(float delay)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].MoveIn(delay + i * 0.1f);
            }
        }

        public void OnClickItem(MenuType type)
        {
            if (clickItemHandler != null)
            {
                clickItemHandler(type);
            }
        }

        public void GotoMap()
        {
            Loading.Create("SceneMap", 0);
        }
    }
}
