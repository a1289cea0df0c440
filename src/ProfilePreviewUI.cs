/*
 * Shows a hero preview panel: the faction background, the localized name and description, and the
 * hero's Spine model, rebuilt each time UnitInfo is assigned. Start finds the root canvas's
 * PageBlockScreen image and makes the panel clickable to play the attack animation. Each frame
 * Update matches the model's alpha to the canvas group and darkens it as the block screen fades
 * in. Shaders are swapped on the model's atlas materials and set back to Sprites/Default when the
 * model is replaced or the panel is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Spine;

namespace GalriVo.Inverse
{
	public class ProfilePreviewUI : MonoBehaviour
	{
		public int BackgroundImageID = 7;

		private UnitInfo m_UnitInfo	= null;
		/// <summary>
		/// Setting this rebuilds the preview at once; assigning null leaves the current preview
		/// unchanged.
		/// </summary>
		public UnitInfo UnitInfo
		{
			get { return m_UnitInfo; }
			set
			{
				m_UnitInfo			= value;
				UpdateHeroPreview();
			}
		}
		
		public Image			Background = null;
		public GameObject		SpinePosition = null;
		public Text				Title = null;
		public Text				Description = null;
		public ScrollWindow		ScrollText = null;
		
		[SerializeField]
		protected CanvasGroup	m_CanvasGroup = null;

		private SpineAnimationController	m_Controller		= null;
		private string						m_TitleTemplate		= null;
		private Image						m_BlockScreenImage	= null;
		
		/// <summary>
		/// Only the first root canvas among the parents is used; if it has no child named
		/// PageBlockScreen, Update skips the darkening.
		/// </summary>
		private void Start()
		{
			//Find the root canvas
			Canvas[]		ListOfcanvas = GetComponentsInParent<Canvas>();
			Canvas			rootCanvas	 = null;
			for (int i = 0; i < ListOfcanvas.Length; ++i)
			{
				if (ListOfcanvas[i].isRootCanvas)
				{
					rootCanvas	= ListOfcanvas[i];
					break;
				}
			}
			
			if (null != rootCanvas)
			{
				Transform blockScreenTransform = rootCanvas.transform.FindChild("PageBlockScreen");
				if (null != blockScreenTransform)
				{
					m_BlockScreenImage			   = blockScreenTransform.GetComponent<Image>();
				}
			}
			
			// A Button is added in code so a click on the panel triggers OnClick.
			Button button = gameObject.AddComponent<Button>();
			if (null != button)
			{
				button.onClick.AddListener(OnClick);
			}
		}

		private void Update()
		{
			if (null != m_Controller && null != m_Controller.SpineAnimation)
			{
				if (null != m_CanvasGroup)
				{
					// Copies the canvas group's alpha to the skeleton so the model fades with the
					// panel.
					float alpha = Mathf.Clamp(m_CanvasGroup.alpha, 0.0f, 1.0f);
					m_Controller.SpineAnimation.skeleton.A = alpha;
				}
				
				if (null != m_BlockScreenImage)
				{
					// Inverts the block screen's alpha into a grey tint: alpha 0.6 sets R, G and B
					// to 0.4.
					float color = 1.0f - Mathf.Clamp(m_BlockScreenImage.color.a, 0.0f, 1.0f);
					m_Controller.SpineAnimation.skeleton.R = color;
					m_Controller.SpineAnimation.skeleton.G = color;
					m_Controller.SpineAnimation.skeleton.B = color;
				}
			}
		}

		private void UpdateHeroPreview()
		{
			ConfigContent.UnitFactionProperty scene	    = null;
		
			if (m_UnitInfo != null)
			{
				// The background comes from the faction whose id matches the unit's; no match
				// leaves the current background.
				scene		= ContentManager.Instance.ConfigContent.unitFactionList.Find
                                                            (delegate(ConfigContent.UnitFactionProperty each)
                                                                {
	                                                                return each.id == m_UnitInfo.UnitContent.unitFactionID;
																});

				if (scene != null)
				{
					string imageName	= ContentManager.Instance.GetSceneImageName(scene.background);
					if (!String.IsNullOrEmpty(imageName))
					{
						ContentResLoadManager.Instance.LoadImage(imageName, Background, delegate(Image image)
						{ image.SetNativeSize(); });
					}
				}
		
				if (SpinePosition != null)
				{
					int id						= ContentManager.Instance.GetIDFromSpineName(m_UnitInfo.SkeletonData);
					// The name, description and model are all skipped when the skeleton name has
					// no Spine ID.
					if (id != 0)
					{
                        // The original title with its "Hero Name" placeholder is kept so every
                        // preview replaces it again.
                        if (null == m_TitleTemplate)
                            m_TitleTemplate     = Title.text;
                        Title.text              = m_TitleTemplate.Replace("Hero Name", ContentLocaleTable.GetUnitName(m_UnitInfo.UnitContent.baseContent.id));
                        Description.text        = ContentLocaleTable.GetUnitDesc(m_UnitInfo.UnitContent.baseContent.id);
						string resourceName		= ContentManager.Instance.GetSpineResourceName(id);
						if (ContentManager.Instance.IsResourceExists(resourceName))
						{
							ContentResLoadManager.Instance.Load(resourceName, delegate(ContentResource resource)
							{
								GameObject skeletonResource	    = resource.GetData<GameObject>(string.Empty);
								if (null != skeletonResource)
								{
									// The previous model's shader is restored before it is
									// destroyed, because the material belongs to the atlas page
									// and would otherwise keep the clip shader.
									if (null != m_Controller)
									{
										if (null != m_Controller.SpineAnimation)
										{
											ReplaceSpineShader(m_Controller.SpineAnimation.skeleton, Shader.Find("Sprites/Default"));
										}
										GameObject.Destroy(m_Controller.gameObject);
										m_Controller		= null;
									}
									GameObject skeletonAnimation	= GameObject.Instantiate(skeletonResource) as GameObject;
									if (null != skeletonAnimation)
									{
										skeletonAnimation.transform.SetParent(SpinePosition.transform, false);
										skeletonAnimation.transform.localScale				= Vector3.one;

										// Position setting
										Vector3 vLPos = skeletonAnimation.transform.localPosition;
										skeletonAnimation.transform.localPosition		    = new Vector3(vLPos.x + m_UnitInfo.SpineOffsetX, vLPos.y + m_UnitInfo.SpineOffsetY, -1.0f);

										Vector3 scale										= skeletonAnimation.transform.localScale;
										// spineInfoScale is a percentage, e.g. 80 gives 0.8 times
										// the size.
										scale *= (m_UnitInfo.UnitContent.spineInfoScale / 100f);
										skeletonAnimation.transform.localScale				= scale;

										m_Controller			= skeletonAnimation.AddComponent<SpineAnimationController>();
										if (null != m_Controller)
										{
											m_Controller.PlayIdleAnimation(true);

											// If Custom/SpineClip is not found, the model keeps
											// its original shader.
											Shader shader = Shader.Find("Custom/SpineClip");
											if(null != shader)
											{
												ReplaceSpineShader(m_Controller.SpineAnimation.skeleton, shader);
											}
										}
									}
								}
							});
						}

                        // Runs right after the text is set, without waiting for the model to load.
                        if (ScrollText != null)
                            ScrollText.UpdateContentRectSize();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing until a model has loaded.
		/// </summary>
		private void OnClick()
		{
			if (null != m_Controller)
			{
				m_Controller.PlayAttackAnimation(true, 0.0f);
			}
		}

		/// <summary>
		/// Changes to the atlas material outlive this object, so the clip shader is taken off here.
		/// </summary>
		private void OnDestroy()
		{
			if (null != m_Controller && null != m_Controller.SpineAnimation)
			{
				//Revert the shader
				Shader shader = Shader.Find("Sprites/Default");
				ReplaceSpineShader(m_Controller.SpineAnimation.skeleton, shader);
			}
		}

		/// <summary>
		/// Walks the draw order and sets the shader on the atlas page material behind each region,
		/// mesh or skinned mesh attachment; empty slots and other attachment kinds are skipped.
		/// Slots that share a page set the same material again.
		/// </summary>
		private static void ReplaceSpineShader(Skeleton skeleton, Shader shader)
		{
			if (skeleton != null && null != shader)
			{
				List<Slot> drawOrder		= skeleton.DrawOrder;
				int drawordercount			= drawOrder.Count;
				for (int i = 0; i < drawordercount; ++i)
				{
					Slot					slot		= drawOrder[i];
					Attachment				attachment	= slot.attachment;
					object					rendererObject;
					if (attachment is RegionAttachment)
					{
						rendererObject		= ((RegionAttachment)attachment).RendererObject;
					}
					else if (attachment is MeshAttachment)
					{
						MeshAttachment mesh	= (MeshAttachment)attachment;
						rendererObject		= mesh.RendererObject;
					}
					else if (attachment is SkinnedMeshAttachment)
					{
						SkinnedMeshAttachment mesh	= (SkinnedMeshAttachment)attachment;
						rendererObject		= mesh.RendererObject;
					}
					else
					{
						continue;
					}

					Material				material	= (Material)((AtlasRegion)rendererObject).page.rendererObject;
					if (null != material)
					{
						material.shader		= shader;
					}
				}
			}
		}

	}
}
