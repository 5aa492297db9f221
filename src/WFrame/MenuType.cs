/*
 * The results a level menu item reports to its click handler.
 */
namespace WFrame
{
    public enum MenuType
    {
        FORWARD,
        DONE
    }
}
