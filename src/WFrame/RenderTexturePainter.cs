using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A surface painted (or wiped) by a brush: it keeps which cells of its area were touched, and
    /// is complete once the covered share reaches completeRatio.
    /// </summary>
    public class RenderTexturePainter : MonoBehaviour
    {
        public Vector2 size = new Vector2(2f, 2f);
        public float brushRadius = 0.3f;
        public float completeRatio = 0.8f;

        private const int Grid = 20;
        private bool[] m_cells = new bool[Grid * Grid];

        public float coverage { get; private set; }

        public bool isComplete
        {
            get { return coverage >= completeRatio; }
        }

        public void Init()
        {
            m_cells = new bool[Grid * Grid];
            coverage = 0f;
        }

        /// <summary>
        /// Paints the cells within the brush around a world point; returns true once complete.
        /// </summary>
        public bool Paint(Vector3 worldPoint)
        {
            Vector3 scale = transform.lossyScale;
            float w = size.x * scale.x, h = size.y * scale.y;
            Vector3 origin = transform.position - new Vector3(w, h, 0f) / 2f;
            int painted = 0;
            for (int y = 0; y < Grid; y++)
            {
                for (int x = 0; x < Grid; x++)
                {
                    Vector3 cell = origin + new Vector3((x + 0.5f) * w / Grid, (y + 0.5f) * h / Grid, 0f);
                    float dx = cell.x - worldPoint.x, dy = cell.y - worldPoint.y;
                    if (dx * dx + dy * dy <= brushRadius * brushRadius)
                    {
                        m_cells[y * Grid + x] = true;
                    }
                    if (m_cells[y * Grid + x])
                    {
                        painted++;
                    }
                }
            }
            coverage = (float)painted / (Grid * Grid);
            return isComplete;
        }
    }
}
