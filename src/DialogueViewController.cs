/*
 * An empty play view whose enter and exit hooks do nothing.
 */
using WFrame;

public class DialogueViewController : BaseView
{
    public void OnEnter()
    {
    }

    public void OnExit()
    {
    }
}
