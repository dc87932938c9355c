// Stand-in for the Unity engine's Terrain and TerrainData.
using System;

namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }

    // Holds the splat map set by the host, indexed [y, x, layer].
    public class TerrainData : Object
    {
        float[,,] maps = new float[0, 0, 0];

        public Vector3 size { get; set; }
        public int alphamapWidth => maps.GetLength(1);
        public int alphamapHeight => maps.GetLength(0);
        public int alphamapLayers => maps.GetLength(2);

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || width < 0 || height < 0 || x + width > alphamapWidth || y + height > alphamapHeight)
                throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
            float[,,] r = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++) r[j, i, l] = maps[y + j, x + i, l];
            return r;
        }

        // Writes the map in at (x, y); a map that does not fit gets a held map sized to hold it.
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int h = y + map.GetLength(0), w = x + map.GetLength(1), layers = map.GetLength(2);
            if (h > alphamapHeight || w > alphamapWidth || layers != alphamapLayers) maps = new float[h, w, layers];
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < layers; l++) maps[y + j, x + i, l] = map[j, i, l];
        }
    }
}
