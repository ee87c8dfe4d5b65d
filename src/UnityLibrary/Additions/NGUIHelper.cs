using UnityEngine;

namespace UnityLibrary.Additions
{
    public static class NGUIHelper
    {
        /// <summary>
        /// A new object named objectName holding a sprite of the atlas; the caller parents it.
        /// </summary>
        public static UISprite CreateSprite(UIAtlas atlas, string spriteName, string objectName, UIWidget.Pivot pivot)
        {
            var sprite = new GameObject(objectName).AddComponent<UISprite>();
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            sprite.pivot = pivot;
            return sprite;
        }
    }
}
