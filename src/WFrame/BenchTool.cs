using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A tool on a bench; done once the play view has finished with it.
    /// </summary>
    public class BenchTool : MonoBehaviour
    {
        public bool IsDone { get; set; }
    }
}
