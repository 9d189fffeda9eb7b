/*
 * States a scroll list item can show, from complete through hidden.
 */
namespace JalleTra.UILogic
{
    public enum UIScrollItemState
    {
        item_Complete,
        item_Open,
        item_Close,
        item_Lock,
        item_Hidden
    }
}
