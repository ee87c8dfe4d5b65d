using UnityEngine;

namespace UnityLibrary.Additions
{
    public static class ScreenshotManager
    {
        public static Texture2D CreateTexture2D()
        {
            return new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        }

        /// <summary>
        /// Copies the screen from its bottom-left corner into the texture; call it after the frame
        /// has been drawn. A texture smaller than the screen gets only the part that fits.
        /// </summary>
        public static void ScreenTexture2D(Texture2D texture)
        {
            var width = Mathf.Min(texture.width, Screen.width);
            var height = Mathf.Min(texture.height, Screen.height);
            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texture.Apply();
        }
    }
}
