/*
 * Fills one row of a world challenge ranking from a rank player entry: face image, rank badge and
 * number, name, leader level and points. Each widget is optional and left untouched when
 * unassigned, and a null entry changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GalriVo.Inverse
{
	public class RankItem : MonoBehaviour
	{
		public Image HeroFace = null;
		public ImageSpriteLoader RankImage = null;
		public Text RankText = null;
		public Text PlayerName = null;
		public Text HeroLevelText = null;
		public Text PlayerPoints = null;
		public Button ItemClick = null;
		public Button HeroFaceClick = null;

		public void UpdateUI(WorldChallengeRankPlayer data)
		{
			if (data != null)
			{
				if (HeroFace != null)
				{
					if (!String.IsNullOrEmpty(data.Image))
					{
						HeroFace.gameObject.SetActive(true);
						ContentResLoadManager.Instance.LoadImage( data.Image, HeroFace, null );
					}
					else
					{
						HeroFace.gameObject.SetActive(false);
					}
				}

				if (RankImage != null)
				{
					// Ranks 1 to 3 get their own badges; every other rank, including 0 or negative
					// values, shows RANK_MARK_4.
					switch (data.Rank)
					{
					case 1:
						RankImage.SpriteName = SpriteManager.Instance.RANK_MARK_1;
						break;
					case 2:
						RankImage.SpriteName = SpriteManager.Instance.RANK_MARK_2;
						break;
					case 3:
						RankImage.SpriteName = SpriteManager.Instance.RANK_MARK_3;
						break;
					default:
						RankImage.SpriteName = SpriteManager.Instance.RANK_MARK_4;
						break;
					}	
					RankImage.LoadImage();
				}

				if (RankText != null)
				{
					RankText.text = data.Rank.ToString();
				}

				if (PlayerName != null)
				{
					PlayerName.text = data.Name;
				}

				if (HeroLevelText != null)
				{
					// Shows the leader level with an LV prefix, e.g. LV: 12.
					HeroLevelText.text = string.Format("LV: {0}",data.LeaderLevel.ToString());
				}

				if (PlayerPoints != null)
				{
					PlayerPoints.text = data.Point.ToString();
				}

				// Both click targets are hidden on every update, so they never show once UpdateUI
				// has run.
				if (ItemClick != null)
				{
					ItemClick.gameObject.SetActive(false);
				}

				if (HeroFaceClick != null)
				{
					HeroFaceClick.gameObject.SetActive(false);
				}
			}
		}
	}
}
