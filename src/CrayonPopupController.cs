using UnityEngine;
using UnityEngine.UI;
using WFrame;

/// <summary>
/// The crayon popup: rubbing the crayon over the item's picture colours it; the dragged crayon's
/// item takes the colour, and the popup closes.
/// </summary>
public class CrayonPopupController : BasePopUp
{
    public RenderTexturePainter painter;
    public Color color = Color.white;

    void Start()
    {
        painter.Init();
    }

    public void OnColorComplete(CollisionTriggerTool tool)
    {
        Graphic graphic = target.GetComponentInChildren<Graphic>(true);
        if (graphic)
        {
            graphic.color = color;
        }
        GamePageManager.PlayParticle(EGameParticle.TOGETHER, target.position);
        Close();
    }
}
