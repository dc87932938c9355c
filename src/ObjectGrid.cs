using System.Collections.Generic;
using UnityEngine;

public class ObjectGrid : MonoBehaviour
{
    private Vector3 terrainPos;

    public List<CellBaker> cellBakers = new List<CellBaker>();
    public CellBaker[,] cellBakers2D;

    public static CellBaker currentCell;
}
