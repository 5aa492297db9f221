/*
 * Create builds a persistent object with a black full-screen cover on a canvas sorted at 100 and
 * makes it current. Start waits one frame and then loads the scene synchronously. The object
 * survives the load until Remove clears current, raises OnRemoved and destroys it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WFrame
{
    /// <summary>
    /// Loading screen: covers the screen, loads the scene, and stays until the new page removes it.
    /// A launch loading keeps the launch panel on screen instead.
    /// </summary>
    public class Loading : MonoBehaviour
    {
        public static Loading current;

        public bool isLaunchLoading;
        public event Action<Loading> OnRemoved;

        private string m_sceneName;
        private Image m_cover;

        public static Loading Create(string sceneName, int style)
        {
            GameObject go = new GameObject("Loading");
            DontDestroyOnLoad(go);
            // Sorting order 100 draws above canvases left at the default order 0.
            go.AddComponent<Canvas>().sortingOrder = 100;
            GameObject cover = new GameObject("Cover");
            cover.transform.SetParent(go.transform, false);
            Loading loading = go.AddComponent<Loading>();
            loading.m_cover = cover.AddComponent<Image>();
            loading.m_cover.color = Color.black;
            loading.m_cover.rectTransform.sizeDelta = new Vector2(4096, 4096);
            loading.m_sceneName = sceneName;
            // Each Create replaces current; an earlier loading is then reachable only through its
            // own reference.
            current = loading;
            return loading;
        }

        IEnumerator Start()
        {
            Camera cam = Camera.main;
            if (cam)
            {
                transform.position = cam.transform.position;
                transform.localScale = Vector3.one * 0.01f;
            }
            // isLaunchLoading is read here, so it must be set between Create and the first frame
            // for the launch panel to replace the cover.
            if (isLaunchLoading && GameData.Instance.launchPanel)
            {
                GameData.Instance.launchPanel.SetParent(transform);
                m_cover.gameObject.SetActive(false);
            }
            // One frame lets the cover render before the synchronous LoadScene stalls the frame.
            yield return null;
            SceneManager.LoadScene(m_sceneName);
        }

        public void Remove()
        {
            // Only the registered loading clears current, so removing an older one leaves a newer
            // one in place.
            if (current == this)
            {
                current = null;
            }
            if (OnRemoved != null)
            {
                OnRemoved(this);
            }
            Destroy(gameObject);
        }
    }
}
