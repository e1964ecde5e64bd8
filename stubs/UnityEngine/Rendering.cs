// Stand-in for the Unity engine's rendering pieces: Renderer (a box-shaped mesh: the unit cube of
// its object), Material (texture, tiling, colour and float properties), Light and ReflectionProbe.
// They keep their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal readonly Dictionary<string, float> Floats = new Dictionary<string, float>();

        internal Material(string Name) => name = Name;

        public Texture mainTexture { get; set; }

        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Vector2 mainTextureOffset { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) => Floats[name] = value;

        internal Material Copy()
        {
            var Copy = new Material(name + " (Instance)") { mainTexture = mainTexture, mainTextureScale = mainTextureScale, mainTextureOffset = mainTextureOffset, color = color };
            foreach (var Pair in Floats)
                Copy.Floats[Pair.Key] = Pair.Value;
            return Copy;
        }
    }

    public class Renderer : Component, IScreenFact
    {
        /// <summary>The designer's shared material; none is the engine's default one.</summary>
        [SerializeField] private Material m_Material;
        [NonSerialized] private bool Owned;

        /// <summary>As in the engine: the first use gives this renderer its own copy of the material.</summary>
        public Material material
        {
            get
            {
                if (!Owned)
                    m_Material = m_Material == null ? new Material("Default-Material") : m_Material.Copy();
                Owned = true;
                return m_Material;
            }
        }

        public Material[] materials => new[] { material };

        internal Material Current => m_Material;

        public Transform probeAnchor { get; set; }

        /// <summary>The world box around the object's unit cube.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 Min = Vector3.one * float.PositiveInfinity, Max = -Min;
                for (int Corner = 0; Corner < 8; Corner++)
                {
                    var P = transform.TransformPoint(new Vector3((Corner & 1) - 0.5f, (Corner >> 1 & 1) - 0.5f, (Corner >> 2 & 1) - 0.5f));
                    Min = new Vector3(Mathf.Min(Min.x, P.x), Mathf.Min(Min.y, P.y), Mathf.Min(Min.z, P.z));
                    Max = new Vector3(Mathf.Max(Max.x, P.x), Mathf.Max(Max.y, P.y), Mathf.Max(Max.z, P.z));
                }
                return new Bounds((Min + Max) / 2f, Max - Min);
            }
        }

        /// <summary>A glowing object tells its own look; another box tells its size.</summary>
        string IScreenFact.Fact
        {
            get
            {
                if (GetComponentInParent<shaderGlow>())
                    return null;
                var Size = transform.lossyScale;
                return $"[box {Size.x:F2} x {Size.y:F2} x {Size.z:F2} m]";
            }
        }
    }

    public sealed class Light : Behaviour { }

    public sealed class ReflectionProbe : Behaviour { }
}
