using System.Collections.Generic;
using UnityEngine;

public class GridBaker : MonoBehaviour
{
    private static GridBaker instance;
    private Vector3 terrainPos;

    public List<CellBaker> cellBakers = new List<CellBaker>();
    public CellBaker[,] cellBakers2D;

    public static CellBaker currentCell;

    public static GridBaker Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GridBaker>();

            return instance;
        }
    }

    private void Start()
    {
        ReinitializeCells();
    }

    // Shows the cells for the current level display around the current cell (the first cell until the truck enters one)
    public void ReinitializeCells()
    {
        if (currentCell == null)
            currentCell = cellBakers[0];

        currentCell.SwitchCells();
    }
}
