/// <summary>
/// Pairs a map id with a difficulty cast directly from an integer.
/// </summary>
public class MapModel
{
	public MapDifficulty difficult;
	public string id;

	public MapModel ()
	{
	}

	public MapModel (int hardPoint, string mapId)
	{
		difficult = (MapDifficulty)hardPoint;
		id = mapId;
	}
}
