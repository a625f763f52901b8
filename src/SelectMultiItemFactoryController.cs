/// <summary>
/// The quantity pickers, one per operation.
/// </summary>
public class SelectMultiItemFactoryController : UIControllerBase
{
    public enum OperationType
    {
        BuyItem,
    }

    [AutoBind]
    public SelectMultiItemUIController BuyItemSelectUI;

    /// <summary>
    /// Maps an operation to its picker. BuyItem is the only value; any other value, such as a cast
    /// integer, returns null.
    /// </summary>
    public SelectMultiItemUIController GetSelectUIControllerByType(OperationType type)
    {
        switch (type)
        {
            case OperationType.BuyItem:
                return BuyItemSelectUI;
            default:
                return null;
        }
    }
}
