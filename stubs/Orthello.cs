// Small replacement for the Orthello sprite plug-in, not Orthello itself: a sprite only keeps its own state,
// what a renderer would draw.
using UnityEngine;

public class OTSprite : MonoBehaviour
{
    public Vector2 position;
}

public class OTAnimatingSprite : OTSprite
{
    public string animationFrameset;
    public Vector2 size;
}
