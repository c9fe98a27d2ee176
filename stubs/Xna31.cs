// Stand-in for the XNA 3.1 members that Game1.cs calls and MonoGame lacks; each hands on to
// MonoGame's own API.
namespace Microsoft.Xna.Framework.GamerServices
{
}

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { AlphaBlend }

    public enum SaveStateMode { SaveState }

    public static class SpriteBatchXna31
    {
        // The content builder premultiplies alpha, so BlendState.AlphaBlend draws as XNA 3.1's
        // SpriteBlendMode.AlphaBlend did.
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, BlendState.AlphaBlend);
        }
    }
}
