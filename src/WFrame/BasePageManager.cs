using System.Collections;
using UnityEngine;

namespace WFrame.Resource
{
    /// <summary>
    /// Page manager base: StartPreLoad preloads the page, then calls PreLoadComplete.
    /// </summary>
    public abstract class BasePageManager : MonoBehaviour
    {
        protected void StartPreLoad()
        {
            StartCoroutine(PreLoad());
        }

        private IEnumerator PreLoad()
        {
            // Nothing is loaded ahead here: the page's assets come with its scene.
            yield return null;
            PreLoadComplete();
        }

        protected virtual void PreLoadComplete()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
