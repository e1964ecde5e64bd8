// Stand-in for the glow effect plug-in's shaderGlow: it lights up the outline of the object it is on
// (with everything below it) and turns it off again. It keeps that state and tells, for the screen's
// text, how the object looks: its boxes, its texture, gloss and transparency, and the glow.
using System.Linq;
using UnityEngine;

public class shaderGlow : MonoBehaviour, IScreenFact
{
    private bool Lit;

    public void lightOn() => Lit = true;

    public void lightOff() => Lit = false;

    string IScreenFact.Fact
    {
        get
        {
            var Boxes = GetComponentsInChildren<Renderer>();
            var Look = Boxes.Select(Box => Box.Current).FirstOrDefault();
            var Texture = Look?.mainTexture;
            return $"[{Boxes.Length} boxes, " + (Texture ? $"texture {Texture.width}x{Texture.height}" : "no texture")
                + (Look != null && Look.Floats.TryGetValue("_Glossiness", out var Gloss) ? $", gloss {Gloss:0.0#}" : "")
                + $", alpha {Look?.color.a ?? 1f:F2}, glow {(Lit ? "on" : "off")}]";
        }
    }
}
