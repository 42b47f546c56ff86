// The merchandise sold in the Monetizr tab (names TEXT_MONERTIZR_<NAME>).
public enum TypeItemsMonertizr
{
    /// <summary>
    /// The values are 0, 1 and 2 in this order; reordering changes any stored number.
    /// </summary>
    Artist,
    Sheriff,
    SizeBySize
}
