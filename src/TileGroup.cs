using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a rectangular area with whole copies of one tile. ColliderContainer covers the whole grid,
/// and it stands in for the single cuboid when extents are measured.
/// </summary>
public class TileGroup : CuboidVirtualObject
{
    public GameObject TilePrefab;
    public GameObject ColliderContainer;

    public float TiledAreaWidthInCm;
    public float TiledAreaLengthInCm;

    List<CuboidVirtualObject> tiles;
    bool rotatedNinetyDegrees;
    private List<CuboidVirtualObject> Tiles
    {
        get
        {
            if (tiles == null)
            {
                tiles = new List<CuboidVirtualObject>();
            }
            return tiles;
        }
    }

    /// <summary>
    /// Extents come from the grid container, not the single tile, so the height indicator spans the
    /// whole layout.
    /// </summary>
    public override Vector3 UnityScaleExtents { get { return ColliderContainer.transform.localScale; } }

    public override void SetScale(float widthInCm, float lengthInCm, float thicknessInCm)
    {
        WidthInCm = widthInCm;
        LengthInCm = lengthInCm;
        ThicknessInCm = thicknessInCm;

        TextureWidthInCm = WidthInCm;
        TextureHeightInCm = LengthInCm;

       // The grid is rebuilt from the stored area and turn, because every tile copies the new size
       // when it is created.
       SetTiledArea(TiledAreaWidthInCm, TiledAreaLengthInCm, rotatedNinetyDegrees);
    }

    public void SetTiledArea(float widthInCm, float lengthInCm, bool rotateNinetyDegrees = false)
    {
        TiledAreaWidthInCm = widthInCm;
        TiledAreaLengthInCm = lengthInCm;
        rotatedNinetyDegrees = rotateNinetyDegrees;

        // When rotated, each tile's length runs along the area's width. Counts round down, so a
        // partial tile is never placed: a 300 cm width with 95.5 cm tiles gives 3.
        int numTilesX = rotateNinetyDegrees ? Mathf.FloorToInt(TiledAreaWidthInCm / LengthInCm) : Mathf.FloorToInt(TiledAreaWidthInCm / WidthInCm);
        int numTilesZ = rotateNinetyDegrees ? Mathf.FloorToInt(TiledAreaLengthInCm / WidthInCm) : Mathf.FloorToInt(TiledAreaLengthInCm / LengthInCm);
        // An area smaller than one tile still gets one tile.
        numTilesX = numTilesX > 0 ? numTilesX : 1;
        numTilesZ = numTilesZ > 0 ? numTilesZ : 1;

        ColliderContainer.transform.localScale = rotateNinetyDegrees ? new Vector3(WidthInCm * numTilesZ / 100, ThicknessInCm / 100, LengthInCm * numTilesX / 100) : new Vector3(LengthInCm * numTilesZ / 100, ThicknessInCm / 100, WidthInCm * numTilesX / 100);
        // Placement starts half a tile in from the grid's edge, so the tiles, which are children of
        // this object, are centred on it.
        float startX = rotateNinetyDegrees ? (-WidthInCm * numTilesZ / 200) + WidthInCm / 200 : (-LengthInCm * numTilesZ / 200) + LengthInCm / 200;
        float startZ = rotateNinetyDegrees ? (-LengthInCm * numTilesX / 200) + LengthInCm / 200 : (-WidthInCm * numTilesX / 200) + WidthInCm / 200;

        foreach (var tile in Tiles)
        {
            // Destroy takes effect at the end of the frame. The list is cleared at once, so the
            // old tiles are never touched again.
            Destroy(tile.gameObject);
        }
        Tiles.Clear();

        for (int i = 0; i < numTilesZ; i++)
        {
            for (int j = 0; j < numTilesX; j++)
            {
                var newTile = CreateTile(new Vector3(startX, 0, startZ));
                startZ += rotateNinetyDegrees ? LengthInCm / 100 : WidthInCm / 100;
                newTile.transform.localRotation = rotateNinetyDegrees ? Quaternion.Euler(0, 90, 0) : Quaternion.identity;
            }
            // Z is reset to the start of the row before moving on to the next X column.
            startZ = rotateNinetyDegrees ? (-LengthInCm * numTilesX / 200) + LengthInCm / 200 : (-WidthInCm * numTilesX / 200) + WidthInCm / 200;
            startX += rotateNinetyDegrees ? WidthInCm / 100 : LengthInCm / 100;
        }
    }

    GameObject CreateTile(Vector3 position)
    {
        // create a tile object
        var tile = Instantiate(TilePrefab, transform.parent.position, Quaternion.identity, transform.parent);
        var tileCuboidVO = tile.GetComponent<CuboidVirtualObject>();

        // apply our current texture and dimensions
        tileCuboidVO.SetTexture(Texture, Glossiness);
        tileCuboidVO.SetScale(WidthInCm, LengthInCm, ThicknessInCm);

        // parent the tile object to this object
        tile.transform.SetParent(transform, true);

        // place it correctly in world space, rotation is inherited from parent
        tile.transform.localPosition = position;

        // add it to the list of tiles so it can be destroyed later if necessary
        Tiles.Add(tileCuboidVO);
        return tile;
    }
    
    public override void SetTexture(Texture2D texture, float glossiness = 1f)
    {
        base.SetTexture(texture, glossiness);

        foreach (var tile in Tiles)
        {
            // Tiles keep their own material copies, so every existing tile has to be retextured as
            // well.
            tile.SetTexture(texture, glossiness);
        }
    }
}
