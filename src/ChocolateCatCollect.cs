/*
 * Holds each cat's position, type and facing at matching indexes, plus the jelly grid.
 */
using UnityEngine;

public class ChocolateCatCollect
{
	public enum Direction
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	public Vector2[] CatPositions;

	public int[] CatTypes;

	public ChocolateCatCollect.Direction[] CatDirection;

	public int[][] JellyTiles;
}
