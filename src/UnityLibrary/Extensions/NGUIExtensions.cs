namespace UnityLibrary.Extensions
{
    public static class NGUIExtensions
    {
        /// <summary>
        /// A null text clears the label.
        /// </summary>
        public static void SetLabel(this UILabel label, string text)
        {
            label.text = text ?? string.Empty;
        }

        /// <summary>
        /// Shows the named sprite when the sprite's atlas holds it, else the fallback one.
        /// </summary>
        public static void SetSprite(this UISprite sprite, string name, string fallback)
        {
            var found = sprite.atlas != null && sprite.atlas.GetSprite(name) != null;
            sprite.spriteName = found ? name : fallback;
        }
    }
}
