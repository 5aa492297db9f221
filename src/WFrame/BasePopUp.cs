using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A popup: the registered prefab of its name, shown under the Canvas with its target.
    /// </summary>
    public class BasePopUp : MonoBehaviour
    {
        [HideInInspector]
        public Transform target;

        public static T Show<T>(string prefabName, Transform target = null) where T : BasePopUp
        {
            T popup = Instantiate(Resources.Load<T>(prefabName));
            popup.target = target;
            Transform t = popup.transform;
            t.SetParent(GameObject.FindWithTag("Canvas").transform, false);
            t.SetAsLastSibling();
            t.localScale = Vector3.one;
            t.localPosition = Vector3.zero;
            return popup;
        }

        public virtual void Close()
        {
            Destroy(gameObject);
        }
    }
}
