using UnityEngine;

/// <summary>
/// A board piece that can slide diagonally into a hole beside a blocker.
/// </summary>
public interface ICrossable
{
    void cross(int col, int row, Vector3 crossposition);
}
