/// <summary>
/// Carries a candy's id, column, row and power as one value; Dispose only suppresses finalization.
/// </summary>
public class CandyParam:System.IDisposable
{
	public int id;
	public int col;
	public int row;
	public int pow;
		
	public CandyParam(int i,int c,int r,int p)
	{
		id = i;
		col = c;
		row = r;
		pow = p;
	}

	#region IDisposable implementation

	public void Dispose ()
	{
		System.GC.SuppressFinalize(this);
	}

	#endregion
}
