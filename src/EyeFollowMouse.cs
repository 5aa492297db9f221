/*
 * While the left button is held, the local position eases toward a point one unit toward the
 * pointer, kept inside a box around its start. On release it eases back, and Start records that
 * start and box before Update runs.
 */
using UnityEngine;
using DG.Tweening;

public class EyeFollowMouse : MonoBehaviour
{
	//最大移动范围
    public float radiusX = 1.0f;
    public float radiusY = 1.0f;
    //眼睛看向鼠标的速度
    public float followDamp = 2.0f;
    //眼睛回归正常位置的速度
    public float backDamp = 10.0f;
    private Vector3 m_Pos;

    private float m_MinX;
    private float m_MinY;
    private float m_MaxX;
    private float m_MaxY;
    void Start()
    {
        // The rest position and bounds are fixed here, so changing the radius later has no effect.
        m_Pos = transform.localPosition;

        m_MaxX = m_Pos.x + radiusX;
        m_MaxY = m_Pos.y + radiusY;
        m_MinX = m_Pos.x - radiusX;
        m_MinY = m_Pos.y - radiusY;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            //得到向量
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            // Only direction counts: the step is one unit however far away the pointer is.
            mouse = mouse.normalized;

            Vector3 pos = transform.localPosition + mouse;
            //限制边界
            pos.x = Mathf.Clamp(pos.x, m_MinX, m_MaxX);
            pos.y = Mathf.Clamp(pos.y, m_MinY, m_MaxY);
            pos.z = transform.localPosition.z;//使其在一个平面上

            // Each frame this moves a fraction of the remaining gap, e.g. 2 × 0.02 s = 4%.
            transform.localPosition = Vector3.Lerp(transform.localPosition, pos, followDamp * Time.deltaTime);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, m_Pos, backDamp * Time.deltaTime);
        }
    }
}
