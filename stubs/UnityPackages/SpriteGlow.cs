// Stand-in for the SpriteGlow package: the glow effect only keeps its colour.
using UnityEngine;

namespace SpriteGlow
{
    public class SpriteGlowEffect : MonoBehaviour
    {
        public Color GlowColor = Color.white;
    }
}
