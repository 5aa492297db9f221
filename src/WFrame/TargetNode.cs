using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A node showing one of its children at a time.
    /// </summary>
    public class TargetNode : MonoBehaviour
    {
        public void Show(int index)
        {
            gameObject.SetActive(true);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i == index);
            }
        }
    }
}
