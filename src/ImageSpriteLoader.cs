/*
 * Puts the sprite named by SpriteName, looked up through SpriteManager, onto the Image on the same
 * object, either at Start or through the static factory.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	[RequireComponent(typeof(Image))]
    public class ImageSpriteLoader : UnityEngine.MonoBehaviour
    {
		public string SpriteName = string.Empty;
		private Image m_Image;
		public Image Image
		{
			get
			{
				// Fetched on first use and cached afterwards.
				if(m_Image == null)
					m_Image = base.GetComponent<Image>();
				return m_Image;
			}
		}

		public Sprite LoadedSprite
		{
			get
			{
				return Image.sprite;
			}
		}

		private void Start()
		{
			LoadImage();
		}

		public void LoadImage() 
		{
			Image.sprite = SpriteManager.Instance.GetSprite(SpriteName);
		}

		public static ImageSpriteLoader CreateImageSpriteLader(string spriteName)
		{
			GameObject go = new GameObject(spriteName);
			ImageSpriteLoader loader = go.AddComponent<ImageSpriteLoader>();
			loader.SpriteName = spriteName;
			// RequireComponent makes AddComponent add the Image too. The sprite is loaded before
			// SetNativeSize so the size comes from that sprite.
			loader.LoadImage();

			loader.Image.SetNativeSize();
			return loader;
		}
    }
}
