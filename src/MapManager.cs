/*
 * Maps each tile asset to the TileData that lists it, then answers whether the tile under a world
 * position allows tower placement. Towers call GetPlacement while being dragged. An empty cell
 * returns false.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class MapManager : MonoBehaviour
{
    [SerializeField] private Tilemap map;
    [SerializeField] private List<TileData> tileDatas;

    Dictionary<TileBase, TileData> dataFromTiles;
    private bool PlacementAllowed = false;

    private void Awake()
    {
        dataFromTiles = new Dictionary<TileBase, TileData>();

        foreach (var tileData in tileDatas)
        {
            foreach (var tile in tileData.tiles)
            {
                // Add throws if the same tile appears in two TileData entries, so each tile must
                // be listed only once.
                dataFromTiles.Add(tile, tileData);
            }
        }

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int gridPos = map.WorldToCell(worldPos);
            TileBase tile = map.GetTile(gridPos);

            if (tile != null)
            {
                PlacementAllowed = dataFromTiles[tile].PlacementAllowed;
            }
        }
    }

    public bool GetPlacement(Vector2 worldPos)
    {
        Vector3Int gridPos = map.WorldToCell(worldPos);
        TileBase tile = map.GetTile(gridPos);
        if (tile == null)
            return false;
        // A tile on the map that no TileData lists makes this lookup throw KeyNotFoundException.
        return dataFromTiles[tile].PlacementAllowed;

    }

}
