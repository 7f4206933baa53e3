// Stand-in for the Torque X engine (GarageGames), written from this game's callers: materials and the bloom
// post-processor, as plain data (nothing is rendered). Not the engine.
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.Materials
{
    public class SimpleMaterial
    {
        public bool IsColorBlended { get; set; }
    }

    /// <summary>
    /// Processes a view's image after it is rendered.
    /// </summary>
    public class PostProcessor
    {
    }

    public class BloomExtractMaterial
    {
        public float BloomThreshold { get; set; }
    }

    public class BloomBlurMaterial
    {
        public float BlurAmount { get; set; }
        public Vector2 Size { get; set; }
    }

    public class BloomCombineMaterial
    {
        public float BaseIntensity { get; set; }
        public float BaseSaturation { get; set; }
        public float BloomIntensity { get; set; }
        public float BloomSaturation { get; set; }
        public float FaderHack { get; set; }
    }

    public class BloomPostProcessor : PostProcessor
    {
        public BloomExtractMaterial ExtractMaterial { get; } = new BloomExtractMaterial();
        public BloomBlurMaterial BlurMaterial { get; } = new BloomBlurMaterial();
        public BloomCombineMaterial CombineMaterial { get; } = new BloomCombineMaterial();
    }
}
