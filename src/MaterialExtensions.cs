using UnityEngine;

public static class MaterialExtensions
{
    /// <summary>
    /// Sets how opaque the material's colour is: 1 is solid, 0 invisible.
    /// </summary>
    public static void SetTransparency(this Material material, float alpha)
    {
        var color = material.color;
        color.a = alpha;
        material.color = color;
    }
}
