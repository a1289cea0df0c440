/*
 * Fills and clears the icon slot widgets used for unit, gem, bag and button images. A
 * UIImageGrounp bundles the optional parts of one slot. The update methods show or hide each part
 * from a unit's data, and ReSetImages hides them all. Sprites come either from ImageSpriteLoader
 * components, which are added on demand and given SpriteManager names, or from
 * ContentResLoadManager for content image names. Each part is null-checked before use, so a slot
 * can wire only the parts it has, and the remaining helpers tint buttons and switch bag item
 * backgrounds and masks.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class UIImageFormat
	{
		/// <summary>
		/// References to the optional parts of one icon slot. Any part may be left null and is then
		/// skipped, except Icon in UpdateImagesAsCleanButton, which uses it without a null check.
		/// </summary>
		public class UIImageGrounp
		{
			/// <summary>
			/// Whether Icon stays visible when there is no image to show. The reset and empty-image
			/// paths use it instead of always hiding the icon.
			/// </summary>
			public bool ActiveIcon;

			public Image Icon;

			public Image Rank;

			public Image Class;

			public GameObject LV;

			public Text LVText;

			public Image NewMark;

			public Image Lock;

			public LayoutGroup Stars;

			public Image Mask;
		}

		private static Sprite m_EmptySprite = null;

		/// <summary>
		/// Built once from the white texture with a zero-size rect and then cached. Unity's
		/// overloaded null comparison also treats a destroyed sprite as null, so a new one is
		/// created in that case. Resets assign this sprite so the icon stops showing the previous
		/// unit.
		/// </summary>
		public static Sprite EmptySprite => m_EmptySprite = ((!(m_EmptySprite == null)) ? m_EmptySprite : Sprite.Create(Texture2D.whiteTexture, default(Rect), Vector2.zero));

		/// <summary>
		/// Converts 0–255 channels to Unity's 0–1 floats; for example, (255, 128, 0, 255) gives (1,
		/// 0.502, 0, 1).
		/// </summary>
		public static Color GetColor(int r, int g, int b, int a)
		{
			return new Color((float)r / 255f, (float)g / 255f, (float)b / 255f, (float)a / 255f);
		}

		/// <summary>
		/// A HeroInfo goes to the hero updater; anything else goes to the material updater, which
		/// resets the slot when the cast fails.
		/// </summary>
		public static void UpdateImagesWithUnitData(UnitInfo info, UIImageGrounp images)
		{
            if (info is HeroInfo)
                UIImageFormat.UpdateImagesWithHeroInfo(info as HeroInfo, images);
            else
                UIImageFormat.UpdateImagesWithMaterialInfo(info as MaterialInfo, images);
		}

		public static void UpdateImagesAsCleanButton(bool On, UIImageGrounp images)
		{
            // Clears every part first, then turns the icon on regardless of ActiveIcon so the
            // remove sprite always shows.
            UIImageFormat.ReSetImages(images);
			images.Icon.gameObject.SetActive(value: true);
			// Adds the loader on first use so any Image can be driven by a SpriteManager name.
			ImageSpriteLoader imageSpriteLoader = images.Icon.GetComponent<ImageSpriteLoader>();
			if (imageSpriteLoader == null)
			{
				imageSpriteLoader = images.Icon.gameObject.AddComponent<ImageSpriteLoader>();
			}
			if (imageSpriteLoader != null)
			{
				imageSpriteLoader.SpriteName = (On ? SpriteManager.Instance.REMOVE_ON : SpriteManager.Instance.REMOVE_OFF);
				imageSpriteLoader.LoadImage();
			}
		}

		public static void ReSetImages(UIImageGrounp images)
		{
			if (images.Icon != null)
			{
				images.Icon.gameObject.SetActive(images.ActiveIcon);
				images.Icon.sprite = EmptySprite;
			}
			if (images.Rank != null)
			{
				images.Rank.gameObject.SetActive(value: false);
			}
			if (images.Class != null)
			{
				images.Class.gameObject.SetActive(value: false);
			}
			if (images.LV != null)
			{
				images.LV.gameObject.SetActive(value: false);
			}
			if (images.LVText != null)
			{
				images.LVText.gameObject.SetActive(value: false);
			}
			if (images.NewMark != null)
			{
				images.NewMark.gameObject.SetActive(value: false);
			}
			if (images.Lock != null)
			{
				images.Lock.gameObject.SetActive(value: false);
			}
			if (images.Stars != null)
			{
				// Hides each star child, while the layout group itself stays active.
				for (int i = 0; i < images.Stars.transform.childCount; i++)
				{
					Transform child = images.Stars.transform.GetChild(i);
					child.gameObject.SetActive(value: false);
				}
			}
			if (images.Mask != null)
			{
				images.Mask.gameObject.SetActive(value: false);
			}
		}

		public static void UpdateImagesWithHeroInfo(HeroInfo hero, UIImageGrounp images)
		{
			if (hero != null)
			{
				if (images.Icon != null)
				{
					// An empty image name falls back to the blank sprite and to ActiveIcon, as
					// ReSetImages does.
					if (!string.IsNullOrEmpty(hero.Image))
					{
						images.Icon.gameObject.SetActive(value: true);
						// The load has no completion callback, so the sprite appears whenever the
						// content loader finishes.
						ContentResLoadManager.Instance.LoadImage(hero.Image, images.Icon, null);
					}
					else
					{
						images.Icon.gameObject.SetActive(images.ActiveIcon);
						images.Icon.sprite = EmptySprite;
					}
				}
				if (images.Rank != null)
				{
					images.Rank.gameObject.SetActive(value: true);
					ImageSpriteLoader imageSpriteLoader = images.Rank.GetComponent<ImageSpriteLoader>();
					if (imageSpriteLoader == null)
					{
						imageSpriteLoader = images.Rank.gameObject.AddComponent<ImageSpriteLoader>();
					}
					if (imageSpriteLoader != null)
					{
						// Rarity 2 and 3 have their own frames. Rarity 1 and every other value,
						// including 0 or anything above 3, use RANK_ONE.
						switch (hero.Rarity)
						{
						case 2:
							imageSpriteLoader.SpriteName = SpriteManager.Instance.RANK_TWO;
							break;
						case 3:
							imageSpriteLoader.SpriteName = SpriteManager.Instance.RANK_THREE;
							break;
						default:
							imageSpriteLoader.SpriteName = SpriteManager.Instance.RANK_ONE;
							break;
						}
						imageSpriteLoader.LoadImage();
					}
				}
				if (images.Class != null)
				{
					images.Class.gameObject.SetActive(value: true);
					ImageSpriteLoader imageSpriteLoader2 = images.Class.GetComponent<ImageSpriteLoader>();
					if (imageSpriteLoader2 == null)
					{
						imageSpriteLoader2 = images.Class.gameObject.AddComponent<ImageSpriteLoader>();
					}
					if (imageSpriteLoader2 != null)
					{
						// Any class type not listed below uses CLASS_SWORD.
						switch (hero.ClassTypeObject)
						{
						case HeroInfo.ClassType.CLASS_TYPE_ASSASSIN:
							imageSpriteLoader2.SpriteName = SpriteManager.Instance.CLASS_TWINSWORD;
							break;
						case HeroInfo.ClassType.CLASS_TYPE_SUPPORT:
							imageSpriteLoader2.SpriteName = SpriteManager.Instance.CLASS_CROSS;
							break;
						case HeroInfo.ClassType.CLASS_TYPE_RANGER:
							imageSpriteLoader2.SpriteName = SpriteManager.Instance.CLASS_BOW;
							break;
						case HeroInfo.ClassType.CLASS_TYPE_WIZARD:
							imageSpriteLoader2.SpriteName = SpriteManager.Instance.CLASS_STAFF;
							break;
						default:
							imageSpriteLoader2.SpriteName = SpriteManager.Instance.CLASS_SWORD;
							break;
						}
						imageSpriteLoader2.LoadImage();
					}
				}
				if (images.LV != null)
				{
					images.LV.SetActive(value: true);
				}
				if (images.LVText != null)
				{
					images.LVText.gameObject.SetActive(value: true);
					// Shows, for example, "LV: 12" for level 12.
					images.LVText.text = string.Format("LV: {0}", hero.Level.ToString());
				}
				if (images.NewMark != null)
				{
					// The new and locked markers follow the unit's status flags, so they hide
					// again when a flag is clear.
					images.NewMark.gameObject.SetActive(hero.CheckStatus(UnitInfo.Status.IsNew));
				}
				if (images.Lock != null)
				{
					images.Lock.gameObject.SetActive(hero.CheckStatus(UnitInfo.Status.IsLocked));
				}
				if (images.Stars != null)
				{
					for (int i = 0; i < images.Stars.transform.childCount; i++)
					{
						Transform child = images.Stars.transform.GetChild(i);
						// Star child i is lit when Rarity is at least i + 1. With rarity 3 and
						// five children, children 0–2 show and 3–4 hide, and rarity 0 shows none.
						if (hero.Rarity < i + 1)
						{
							child.gameObject.SetActive(value: false);
						}
						else
						{
							child.gameObject.SetActive(value: true);
						}
					}
				}
			}
			else
			{
				// A null hero clears the slot instead of leaving the previous unit's parts
				// visible.
				ReSetImages(images);
			}
		}

		public static void UpdateImagesWithMaterialInfo(MaterialInfo mat, UIImageGrounp images)
		{
			if (mat != null)
			{
				if (images.Icon != null)
				{
					if (!string.IsNullOrEmpty(mat.Image))
					{
						images.Icon.gameObject.SetActive(value: true);
						ContentResLoadManager.Instance.LoadImage(mat.Image, images.Icon, null);
					}
					else
					{
						// Unlike the hero path, the current sprite is left in place here, and only
						// visibility follows ActiveIcon.
						images.Icon.gameObject.SetActive(images.ActiveIcon);
					}
				}
				// Materials show no rank frame or class icon, so both are hidden.
				if (images.Rank != null)
				{
					images.Rank.gameObject.SetActive(value: false);
				}
				if (images.Class != null)
				{
					images.Class.gameObject.SetActive(value: false);
				}
				if (images.LV != null)
				{
					images.LV.SetActive(value: true);
				}
				if (images.LVText != null)
				{
					images.LVText.gameObject.SetActive(value: true);
					images.LVText.text = $"LV: {mat.Level.ToString()}";
				}
				if (images.NewMark != null)
				{
					images.NewMark.gameObject.SetActive(mat.CheckStatus(UnitInfo.Status.IsNew));
				}
				if (images.Lock != null)
				{
					images.Lock.gameObject.SetActive(mat.CheckStatus(UnitInfo.Status.IsLocked));
				}
				if (images.Stars != null)
				{
					for (int i = 0; i < images.Stars.transform.childCount; i++)
					{
						Transform child = images.Stars.transform.GetChild(i);
						// Uses the same star rule as heroes: child i shows when Rarity >= i + 1.
						if (mat.Rarity < i + 1)
						{
							child.gameObject.SetActive(value: false);
						}
						else
						{
							child.gameObject.SetActive(value: true);
						}
					}
				}
			}
			else
			{
				ReSetImages(images);
			}
		}

		public static void SetGemImage(int GemID, Image img, bool generalSize = true)
		{
			if (img != null)
			{
				img.gameObject.SetActive(value: true);
				// Adds a RaycastBlockControl once, and later calls reuse the existing component.
				if (img.GetComponent<RaycastBlockControl>() == null)
				{
					img.gameObject.AddComponent<RaycastBlockControl>();
				}
                ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                // Scans the configured gems in order. Each entry whose id matches starts a load,
                // and an unknown id leaves the image active but unchanged.
                foreach (ConfigContent.GemProperty item in configContent.gemList)
				{
					if (item.id == GemID)
					{
                        // When generalSize is true the code picks gemImageID, otherwise the small
                        // variant sgemImageID. Both are resolved to an image name through
                        // ContentManager.
                        string imgName = ((!generalSize) ? ContentManager.Instance.GetImageName(item.sgemImageID) : ContentManager.Instance.GetImageName(item.gemImageID));
                        
                        ContentResLoadManager.Instance.LoadImage(imgName, img, delegate(Image image)
                        {
                            // After the load, alpha is forced to 1 while the tint's RGB is kept,
                            // so a transparent image becomes opaque.
                            image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
                        });
					}
				}
			}
		}

		public static void UpdateBagItemBackground(bool select, BagItem bagItem)
		{
			if (bagItem != null && bagItem.BackGround != null)
			{
				// Unlike the slot methods, no loader is added here, so a background without one
				// keeps its current sprite.
				ImageSpriteLoader imageSpriteLoader = bagItem.BackGround.GetComponent<ImageSpriteLoader>();
				if (imageSpriteLoader != null)
				{
					if (select)
					{
						imageSpriteLoader.SpriteName = SpriteManager.Instance.BAG_BG_SELECT;
					}
					else
					{
						imageSpriteLoader.SpriteName = SpriteManager.Instance.BAG_BG_NORMAL;
					}
					imageSpriteLoader.LoadImage();
				}
			}
		}

		public static void UpdateBagItemMask(BagItem bagItem)
		{
			if (bagItem != null && bagItem.Mask != null && bagItem.Data != null)
			{
				// The mask covers items that cannot be sold and is hidden for sellable ones.
				bagItem.Mask.enabled = !bagItem.Data.IsSellable;
			}
		}

		public static void SetUIButtonBlock(Image[] imgs, bool block)
		{
			// The array itself must not be null, while null entries are skipped by the
			// single-image overload.
			foreach (Image img in imgs)
			{
                UIImageFormat.SetUIButtonBlock(img, block);
			}
		}

		public static void SetUIButtonBlock(Image img, bool block)
		{
			if (img != null)
			{
				if (block)
				{
					// Color.white * 0.5 also halves alpha, giving (0.5, 0.5, 0.5, 0.5), so alpha
					// is set back to 1 for an opaque grey.
					Color color = Color.white * 0.5f;
					color.a = 1f;
					img.color = color;
				}
				else
				{
					img.color = Color.white;
				}
				LongPressDrag component = img.GetComponent<LongPressDrag>();
				if (component != null)
				{
				}
				ClickDetector component2 = img.GetComponent<ClickDetector>();
				if (component2 != null)
				{
					// Clicks are disabled while blocked and enabled again on unblock. Images
					// without a ClickDetector are only tinted.
					component2.enabled = !block;
				}
			}
		}
	}
}
