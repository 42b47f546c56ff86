/*
 * Builds a baking level's goals from a parsed level dictionary. The constructor first turns the
 * "tiles" grid into an int[][] board, because the cream and jam-jar totals count matching tiles on
 * it. Each optional section ("Normal", "Cream", "Cupcake", "Jamjar", "ChocolateCat" with
 * "jellies") then fills its own collect object or leaves it null. SetupCollect last turns the
 * non-null collects into CollectPiece goals in a fixed order, keeps at most three, and nulls any
 * collect that no longer fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BakingModel
{
	private const int MAX_COLLECT_TYPE = 3;

	public string Reward = string.Empty;

	public List<CollectPiece> CollectPieces = new List<CollectPiece>();

	public CreamCollect Cream;

	public JamJarCollect Jamjar;

	public ChocolateCatCollect ChocolateCat;

	private NormalCollect Normal;

	private CupcakeCollect Cupcake;

	private CookieCollect Cookie;

	public BakingModel(Dictionary<string, object> data)
	{
		// "Reward" and "tiles" are read with the indexer, so a missing key throws
		// KeyNotFoundException. The other sections use TryGetValue, which leaves value null when
		// the key is absent, and each Get…Collect method skips null input.
		this.Reward = (data["Reward"] as string);
		int[][] board = this.GetBoard(data["tiles"] as List<object>);
		object value;
		data.TryGetValue("Normal", out value);
		this.GetNormalCollect((Dictionary<string, object>)value);
		data.TryGetValue("Cream", out value);
		this.GetCreamCollect((Dictionary<string, object>)value, board);
		data.TryGetValue("Cupcake", out value);
		this.GetCupcakeCollect((Dictionary<string, object>)value, board);
		data.TryGetValue("Jamjar", out value);
		this.GetJamjarCollect((List<object>)value, board);
		data.TryGetValue("ChocolateCat", out value);
		object jellies;
		data.TryGetValue("jellies", out jellies);
		// The chocolate cat goal is built only when both "ChocolateCat" and "jellies" are present.
		this.GetChocolateCatCollect((List<object>)value, (List<object>)jellies);
		this.SetupCollect();
	}

	/// <summary>
	/// Drops the first three decimal digits of any ID longer than three characters: 101005 becomes
	/// "005" and returns 5, while IDs of three digits or fewer come back unchanged. Board tile
	/// checks compare the result against the tile types.
	/// </summary>
	private int GetTrueID(int id)
	{
		string text = id.ToString();
		if (text.Count<char>() > 3)
		{
			text = text.Substring(3);
			return int.Parse(text);
		}
		return id;
	}

	/// <summary>
	/// Each row keeps its own length, so the board can be ragged; every row must be a
	/// List&lt;object&gt; of numbers.
	/// </summary>
	private int[][] GetBoard(List<object> mapTiles)
	{
		object[] array = mapTiles.ToArray();
		int[][] array2D = new int[array.Length][];
		for (int num = 0; num < array.Length; num++)
		{
			List<object> list = array[num] as List<object>;
			array2D[num] = new int[list.Count];
			for (int num2 = 0; num2 < list.Count; num2++)
			{
				array2D[num][num2] = Convert.ToInt32(list[num2]);
			}
		}
		return array2D;
	}

	private void GetNormalCollect(Dictionary<string, object> collect)
	{
		if (collect != null && collect.Count > 0)
		{
			List<object> list = collect["CollectNum"] as List<object>;
			this.Normal = new NormalCollect();
			this.Normal.CollectID = new List<int>();
			this.Normal.CollectNum = new List<int>();
			// Candidates come from a copy of the game's candy type list, so removing picked types
			// leaves the shared list untouched.
			List<int> list2 = new List<int>(GameModel.Instance.candyTypeList);
			for (int i = 0; i < list.Count; i++)
			{
				int index = UnityEngine.Random.Range(0, list2.Count);
				// Draws random candidates and discards any already chosen, until one is new or the
				// pool is empty.
				while (list2.Count > 0)
				{
					index = UnityEngine.Random.Range(0, list2.Count);
					if (!this.Normal.CollectID.Contains(list2[index]))
					{
						break;
					}
					list2.Remove(list2[index]);
				}
				// In the first two match-3 tutorial phases the goal ID is fixed at 1 or 0 instead
				// of the random pick, though the picked candidate is still removed from the pool.
				if (Singleton<TutorialManager>.Instance.phase == TutorialPhase.Match3Phase1)
				{
					this.Normal.CollectID.Add(1);
				}
				else if (Singleton<TutorialManager>.Instance.phase == TutorialPhase.Match3Phase2)
				{
					this.Normal.CollectID.Add(0);
				}
				else
				{
					this.Normal.CollectID.Add(list2[index]);
				}
				// Each "CollectNum" entry is one goal's count and must fit in a 16-bit short, or
				// Convert.ToInt16 throws OverflowException.
				this.Normal.CollectNum.Add((int)Convert.ToInt16(list[i]));
				list2.Remove(list2[index]);
			}
		}
	}

	private void GetCreamCollect(Dictionary<string, object> collect, int[][] board)
	{
		if (collect != null && collect.Count > 0)
		{
			this.Cream = new CreamCollect();
			this.Cream.SpawnNum = (int)Convert.ToInt16(collect["SpawnNum"]);
			int num = 0;
			for (int i = 0; i < board.GetLength(0); i++)
			{
				for (int j = 0; j < board[i].GetLength(0); j++)
				{
					if (this.GetTrueID(board[i][j]) == GameModel.Instance.TILE_TYPE_FEED || this.GetTrueID(board[i][j]) == GameModel.Instance.TILE_TYPE_FEED_IN_TRAP)
					{
						num++;
					}
				}
			}
			// Cream to collect is the spawn count plus the feed tiles already on the board, plain
			// or in a trap. With SpawnNum 5 and 3 such tiles, CollectNum is 8.
			this.Cream.CollectNum = this.Cream.SpawnNum + num;
			this.Cream.SpawnRate = (int)Convert.ToInt16(collect["SpawnRate"]);
		}
	}

	private void GetCupcakeCollect(Dictionary<string, object> collect, int[][] board)
	{
		if (collect != null && collect.Count > 0)
		{
			this.Cupcake = new CupcakeCollect();
			this.Cupcake.CollectNum = (int)Convert.ToInt16(collect["CollectNum"]);
		}
	}

	private void GetJamjarCollect(List<object> collects, int[][] board)
	{
		if (collects != null && collects.Count > 0)
		{
			int num = 0;
			for (int i = 0; i < board.GetLength(0); i++)
			{
				for (int j = 0; j < board[i].GetLength(0); j++)
				{
					if (this.GetTrueID(board[i][j]) == GameModel.Instance.TILE_TYPE_BAKING_JAMJAR)
					{
						num++;
					}
				}
			}
			this.Jamjar = new JamJarCollect();
			this.Jamjar.InBoardJamCount = num;
			this.Jamjar.Waves = new List<List<int>>();
			int num2 = 0;
			for (int k = 0; k < collects.Count; k++)
			{
				// Each wave entry must be a dictionary holding a "Wave" list.
				Dictionary<string, object> dictionary = collects[k] as Dictionary<string, object>;
				List<object> list = dictionary["Wave"] as List<object>;
				List<int> list2 = new List<int>();
				for (int l = 0; l < list.Count; l++)
				{
					list2.Add((int)Convert.ToInt16(list[l]));
					num2++;
				}
				this.Jamjar.Waves.Add(list2);
			}
			// The jar goal is the jars placed on the board plus every entry across all waves. Two
			// board jars with waves [1,2] and [3] give 2 + 3 = 5.
			this.Jamjar.CollectNum = num + num2;
		}
	}

	private void GetChocolateCatCollect(List<object> collects, List<object> jellies)
	{
		if (collects != null && collects.Count > 0 && jellies != null)
		{
			this.ChocolateCat = new ChocolateCatCollect();
			this.ChocolateCat.CatPositions = new Vector2[collects.Count];
			this.ChocolateCat.CatTypes = new int[collects.Count];
			this.ChocolateCat.CatDirection = new ChocolateCatCollect.Direction[collects.Count];
			for (int i = 0; i < collects.Count; i++)
			{
				Dictionary<string, object> dictionary = (Dictionary<string, object>)collects[i];
				// The Vector2 stores the column as x and the row as y.
				this.ChocolateCat.CatPositions[i] = new Vector2((float)Convert.ToInt16(dictionary["Col"]), (float)Convert.ToInt16(dictionary["Row"]));
				this.ChocolateCat.CatTypes[i] = Convert.ToInt16(dictionary["Type"]);
				switch (dictionary["Direction"] as string)
				{
					case "down":
					{
						this.ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.DOWN;
						break;
					}
					case "left":
					{
						this.ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.LEFT;
						break;
					}
					case "right":
					{
						this.ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.RIGHT;
						break;
					}
					// Any other direction string, including "up" or a missing value, maps to UP.
					default:
					{
						this.ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.UP;
						break;
					}
				}
			}
			object[] array = jellies.ToArray();
			this.ChocolateCat.JellyTiles = new int[array.Length][];
			for (int j = 0; j < array.Length; j++)
			{
				List<object> list = array[j] as List<object>;
				this.ChocolateCat.JellyTiles[j] = new int[list.Count];
				for (int k = 0; k < list.Count; k++)
				{
					this.ChocolateCat.JellyTiles[j][k] = Convert.ToInt16(list[k]);
				}
			}
		}
	}

	/// <summary>
	/// Normal goals go in first, so they take slots before the special pieces. Two normal goals
	/// plus cream, cupcake and jam jar keep cream as the third piece and null the cupcake and jam
	/// jar collects.
	/// </summary>
	private void SetupCollect()
	{
		if (this.Normal != null)
		{
			for (int i = 0; i < this.Normal.CollectID.Count; i++)
			{
				CollectPiece piece = new CollectPiece(this.Normal.CollectID[i], this.Normal.CollectNum[i]);
				this.AddPieceToCollectPieces(piece);
			}
		}
		if (this.Cream != null)
		{
			CollectPiece piece2 = new CollectPiece(13, this.Cream.CollectNum);
			if (!this.AddPieceToCollectPieces(piece2))
			{
				this.Cream = null;
			}
		}
		if (this.Cupcake != null)
		{
			CollectPiece piece3 = new CollectPiece(14, this.Cupcake.CollectNum);
			if (!this.AddPieceToCollectPieces(piece3))
			{
				this.Cupcake = null;
			}
		}
		if (this.Jamjar != null)
		{
			CollectPiece piece4 = new CollectPiece(15, this.Jamjar.CollectNum);
			if (!this.AddPieceToCollectPieces(piece4))
			{
				this.Jamjar = null;
			}
		}
		if (this.ChocolateCat != null)
		{
			CollectPiece piece5 = new CollectPiece(16, this.ChocolateCat.CatPositions.Length);
			if (!this.AddPieceToCollectPieces(piece5))
			{
				this.ChocolateCat = null;
			}
		}
	}

	/// <summary>
	/// Adds the piece and returns true while fewer than three are held; otherwise it returns false
	/// and adds nothing. A null list is recreated first.
	/// </summary>
	private bool AddPieceToCollectPieces(CollectPiece piece)
	{
		if (this.CollectPieces == null)
		{
			this.CollectPieces = new List<CollectPiece>();
		}
		if (this.CollectPieces.Count < 3)
		{
			this.CollectPieces.Add(piece);
			return true;
		}
		return false;
	}
}
