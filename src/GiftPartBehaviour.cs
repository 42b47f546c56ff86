/// <summary>
/// Holds board cells for a gift's extra cells, always reporting normal state.
/// </summary>
public class GiftPartBehaviour : BoardObject
{
    public void Init(int col, int row)
    {
        mCol = col;
        mRow = row;
    }

    public override bool IsInNormalState()
    {
        return true;
    }
}
