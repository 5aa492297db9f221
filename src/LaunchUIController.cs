/*
 * Holds the launch screen's widgets and a screenshot tool. Awake shows the debug menu only in the
 * editor when debugLaunch is set, and publishes launchPanel to GameData. PlayLaunchAnim loops the
 * launch armature. OnClickCamera runs a coroutine that works out a capture rectangle, moves the
 * canvas, reads the screen, restores the canvas and shows a fading flash. It then encodes the shot
 * as PNG and writes it under the editor's Temp folder or the player's persistent data path.
 */
using System.Collections;
using DragonBones;
using DG.Tweening;
using UnityEngine;
using WFrame;

public class LaunchUIController : MonoBehaviour
{
    public UnityEngine.Transform launchPanel;
    public UnityArmatureComponent animLaunch;
    public GameObject layerMenu;
    public bool debugLaunch = false;

    private byte[] m_bytes;
#region camera    
    private string m_tempPath;
    private Rect m_rect;
    private GameObject m_cameraZone;
#endregion camera

    void Awake()
    {
        // Outside the editor, debugLaunch is always cleared, so the debug menu stays hidden and
        // LaunchManager does not wait on it.
        if (!GameKit.isEditor)
        {
            debugLaunch = false;
        }
        layerMenu.SetActive(debugLaunch);
        GameData.Instance.launchPanel = launchPanel;
    }
    void Start()
    {
    }

    public void PlayLaunchAnim()
    {
        animLaunch.animation.Play("newAnimation", 0);
        animLaunch.timeScale = 1.0f;
        
    }
    void OnDisable()
    {
    }

#region camera
    public void OnClickCamera()
    {
        StartCoroutine(OnCamera());
    }

    IEnumerator OnCamera()
    {
        // By default the whole screen is captured. An active object tagged "CameraZone" narrows
        // the rectangle to the area between its first two children.
        m_rect = new Rect(0, 0, Screen.width, Screen.height);
        m_cameraZone = GameObject.FindGameObjectWithTag("CameraZone");
        if (m_cameraZone &&  m_cameraZone.activeSelf)
        {
            Vector3 tl = m_cameraZone.transform.GetChild(0).position;
            Vector3 br = m_cameraZone.transform.GetChild(1).position;
            tl = Camera.main.WorldToScreenPoint(tl);
            br = Camera.main.WorldToScreenPoint(br);

            // Screen y grows upward, so the bottom edge comes from br. For example, tl (100, 500)
            // and br (400, 200) give x 100, y 200, width 300 and height 300.
            m_rect.x = tl.x;
            m_rect.y = br.y;
            m_rect.width = br.x - tl.x;
            m_rect.height = tl.y - br.y;
        }

        Canvas canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();

        // The current plane distance is kept so the canvas can be restored after the capture;
        // receivers get OnCameraStart and OnCameraOver around it.
        var tempPlaneDist = canvas.planeDistance;
        canvas.planeDistance = 10000;
        canvas.SendMessage("OnCameraStart", SendMessageOptions.DontRequireReceiver);
        // Two end-of-frame waits let the changed canvas render before ReadPixels reads the screen,
        // which it can only do at end of frame.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Texture2D texture = Capture();
        yield return new WaitForEndOfFrame();
        transform.localScale = Vector3.one;
        canvas.planeDistance = tempPlaneDist;
        canvas.SendMessage("OnCameraOver", SendMessageOptions.DontRequireReceiver);
        // show flash
        var go = new GameObject("__temp");
        // A 2048-square Image, white by default, is parented to the canvas and centred as a flash.
        // After 0.25 s it fades out over 0.75 s and is then destroyed.
        var mask = go.AddComponent<UnityEngine.UI.Image>();
        mask.rectTransform.sizeDelta = new Vector2(2048, 2048);
        go.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        mask.DOFade(0, 0.75f).SetDelay(0.25f).OnComplete(()=>
        {
            Destroy(go);
        });

        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(0.1f);
        // The PNG bytes are kept in m_bytes for SaveToLocal, and the source texture is destroyed
        // to release it.
        m_bytes = texture.EncodeToPNG();
        Destroy(texture);
        m_tempPath = SaveToLocal();
    }

    Texture2D Capture()
    {
        // The texture size is truncated from the float rectangle, so a width of 300.7 gives 300
        // pixels; RGB24 holds no alpha.
        Texture2D screenShot = new Texture2D((int)m_rect.width, (int)m_rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(m_rect, 0, 0, false);
        screenShot.Apply();
        return screenShot;
    }

    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                // Each target pixel samples the source at normalised coordinates. For a
                // 100-pixel-wide result, column 50 samples u = 0.5, the source's horizontal
                // middle, whatever the source size.
                Color newColor = source.GetPixelBilinear((float)j / result.width, (float)i / result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }

    string SaveToLocal()
    {
        if (m_bytes != null && m_bytes.Length > 0)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                // In the editor, dataPath ends in "Assets", so removing its last 6 characters
                // gives the project root. The file is named by resolution, for example
                // "/Temp/1280x720.png".
                string path = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/Temp/" + Screen.width + "x" + Screen.height +".png";
                System.IO.File.WriteAllBytes(path, m_bytes);
                // add one duplicate pic
                if ((Screen.width % 640 == 0) || (Screen.width % 768 == 0))
                {
                    // When the width is a multiple of 640 or 768, the same bytes are also written
                    // with a "-1" suffix; for a 1280-wide screen this adds "1280x720-1.png".
                    string path2 = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/Temp/" + Screen.width + "x" + Screen.height + "-1" + ".png";
                    System.IO.File.WriteAllBytes(path2, m_bytes);
                }
                
                return path;
            }
            else
            {
                // On devices the single file "screenshot.png" is overwritten by each capture.
                string path = Application.persistentDataPath + "/screenshot.png";
                System.IO.File.WriteAllBytes(path, m_bytes);
                return path;
            }
        }
        // With no encoded bytes, nothing is written and null is returned as the path.
        return null;
    }
#endregion camera

    void OnDestroy()
    {
        m_bytes = null;
    }
}
