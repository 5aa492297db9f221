using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WFrame
{
    /// <summary>
    /// A speech panel showing one line in its Text.
    /// </summary>
    public class TalkingKit : MonoBehaviour
    {
        public Transform kitPanel;
        public Text text;

        public IEnumerator ShowText(string line)
        {
            kitPanel.gameObject.SetActive(true);
            text.text = line;
            yield return null;
        }
    }
}
