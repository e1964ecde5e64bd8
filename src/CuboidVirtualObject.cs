/*
 * Keeps a product cuboid's real size in centimetres and maps it onto the transform's local scale,
 * with 100 cm to one Unity unit. It also tiles the material's texture so that one repeat covers a
 * set real-world area. SetScale and SetTexture both end in CalculateAndApplyTextureScale, which
 * reads transform.localScale back, so the scale has to be in place before the texture math runs.
 * Each CuboidEdge in Edges gets the same texture, scale and texture-resize calls as the main body.
 * TileGroup builds on these fields and methods to copy its size and texture onto every tile it
 * creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CuboidVirtualObject : MonoBehaviour
{
    /// <summary>
    /// Default size in centimetres, used until SetScale replaces it.
    /// </summary>
    protected float WidthInCm = 95.5f;
    protected float LengthInCm = 279.4f;
    protected float ThicknessInCm = 3f;
    /// <summary>
    /// Real-world size covered by one texture repeat; SetScale sets it to the object's own width
    /// and length.
    /// </summary>
    protected float TextureWidthInCm;
    protected float TextureHeightInCm;
    public float BaseInsetInCm;
    protected Texture2D Texture;
    protected float Glossiness;
    /// <summary>
    /// Every texture or scale change is passed on to each edge here, so this list must be assigned
    /// before any of those methods run.
    /// </summary>
    public List<CuboidEdge> Edges;
    
    #region MODIFIABLE_FIELDS
    private bool orientVertically;
    /// <summary>
    /// True stands the object on its side with a -90 degree turn about local x; false restores the
    /// unrotated pose.
    /// </summary>
    public virtual bool OrientVertically
    {
        get
        {
            return orientVertically;
        }
        set
        {
            orientVertically = value;

            if (OrientVertically)
            {
                transform.localRotation = Quaternion.Euler(-90, 0, 0);
            }
            else
            {
                transform.localRotation = Quaternion.identity;
            }
        }
    }
    public virtual Vector3 UnityScaleExtents { get { return transform.localScale; } }
    public Material Material
    {
        get
        {
            // Looked up on every read. Renderer.material gives this renderer its own material
            // instance, so edits here don't change other objects that share the asset.
            var mr = GetComponent<Renderer>();
            if( mr != null )
            {
                return mr.material;
            }
            return null;
        }
    }
    #endregion

    public virtual void SetTexture(Texture2D texture, float glossiness = 1f)
    {
        // Kept in fields as well, because TileGroup passes them on to each tile it creates.
        Texture = texture;
        Glossiness = glossiness;

        if (Material != null)
        {
            Material.mainTexture = texture;
            // The Standard shader's smoothness property.
            Material.SetFloat("_Glossiness", glossiness);
        }

        SetEdgeTextures(texture, glossiness);
        CalculateAndApplyTextureScale();
    }
    protected void SetEdgeTextures(Texture2D texture, float glossiness)
    {
        foreach (var edge in Edges)
        {
            edge.SetTexture(texture, glossiness);
        }
    }

    public virtual void SetScale(float widthInCm, float lengthInCm, float thicknessInCm)
    {
        WidthInCm = widthInCm;
        LengthInCm = lengthInCm;
        ThicknessInCm = thicknessInCm;

        TextureWidthInCm = WidthInCm;
        TextureHeightInCm = LengthInCm;

        // Length goes on x, thickness on y and width on z. Each is divided by 100 to get units;
        // for example, 279.4 x 3 x 95.5 cm becomes (2.794, 0.03, 0.955).
        SetUnityScale(new Vector3(LengthInCm / 100, ThicknessInCm / 100, WidthInCm / 100));
        CalculateAndApplyTextureScale();
    }

    public void SetSemiTransparent(float alpha)
    {
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            foreach (var material in renderer.materials)
            {
                // Matching uses Contains, so Unity's instance names such as "CounterBaseMaterial
                // (Instance)" are still skipped and those materials keep their alpha.
                if (!material.name.Contains("CounterBaseMaterial") &&
                    !material.name.Contains("Invisible"))
                {
                    material.SetTransparency(alpha);
                }
            }
        }
    }
    private void SetUnityScale(Vector3 newLocalScale)
    {
        transform.localScale = newLocalScale;

        foreach (var edge in Edges)
        {
            edge.SetScaleX(newLocalScale);
        }
    }

    /// <summary>
    /// Tiling is the object's size over the texture's size. After SetScale(95.5, 279.4, 3),
    /// localScale z = 0.955 gives 95.5/95.5 = 1 and x = 2.794 gives 279.4/279.4 = 1, so the texture
    /// is stretched once across the top.
    /// </summary>
    protected void CalculateAndApplyTextureScale()
    {
        // One Unity unit is 100 cm.
        float centimetersPerUnit = 100f;

        // Calculate texture scale from object size and texture size
        Vector2 newScale = new Vector2(
            (centimetersPerUnit * transform.localScale.z) / TextureWidthInCm,
            (centimetersPerUnit * transform.localScale.x) / TextureHeightInCm);
        Vector2 newOffset = Vector2.zero;
        // Shifting by half the unused scale keeps the texture centred; for example, a scale of 2
        // gives an offset of -0.5.
        newOffset.x = 0.5f * (1 - newScale.x);
        newOffset.y = 0.5f * (1 - newScale.y);

        if (Material != null)
        {
            Material.mainTextureScale = newScale;
            Material.mainTextureOffset = newOffset;
        }
        ResizeEdgeTextures();
    }
    /// <summary>
    /// Computes the same tiling as above and gives each edge the object's scale, that tiling and
    /// the texture's size in centimetres.
    /// </summary>
    protected void ResizeEdgeTextures()
    {
        float centimetersPerUnit = 100f;

        // Calculate texture scale from object size and texture size
        Vector2 newScale = new Vector2(
            (centimetersPerUnit * transform.localScale.z) / TextureWidthInCm,
            (centimetersPerUnit * transform.localScale.x) / TextureHeightInCm);

        foreach (var edge in Edges)
        {
            IO.Swagger.Model.SizeItem originalTextureSize = new IO.Swagger.Model.SizeItem()
            {
                Width = TextureWidthInCm,
                Length = TextureHeightInCm
            };

            edge.ResizeTexture(transform.localScale, newScale, originalTextureSize);
        }
    }
}
