/*
 * Shows a newly obtained hero. pageContent[0] is the unit id and an optional pageContent[1] is a
 * callback. The page fills the name, turns on star children up to the unit's rank and
 * asynchronously loads the unit's spine prefab under SpineNode with per-unit offset and scale. The
 * frame rate is raised to 30 while the page is shown and set to 20 in PageEnd, which runs the
 * callback after the base page end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ShowNewHeroPage : UIPage
    {
        public delegate void OnButtonClickedDelegate();

        public GameObject SpineNode;
        public Text Name;
        public HorizontalLayoutGroup Starts;
        public Button CloseButton;

		public OnButtonClickedDelegate OnButtonClickedHandler;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (pageContent != null && pageContent.Count > 0)
            {
                // This is set before the unit lookup, so even when the unit is missing the rate
                // stays at 30 until PageEnd.
                Application.targetFrameRate = 30;

                // The first entry must be a boxed int; any other type makes this cast throw.
                int unitId = (int)pageContent[0];

                if (pageContent.Count > 1)
				{
					// The "as" cast leaves the handler null if the second entry is not this
					// delegate type.
					OnButtonClickedHandler = pageContent[1] as OnButtonClickedDelegate;
				}

                var unitContent = ContentManager.Instance.GetUnitContent(unitId);
                if (unitContent == null) return;

                Name.text = ContentLocaleTable.GetUnitName(unitId);

                for (int i = 0; i < Starts.transform.childCount; i++)
                {
                    // Child i is active when i + 1 is at most the rank; e.g. rank 3 with 5 star
                    // children turns on the first three.
                    if (i + 1 <= unitContent.rank)
                    {
                        Starts.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        Starts.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }

                var iID = ContentManager.Instance.GetIDFromSpineName(ContentManager.Instance.GetSpineName(unitContent.baseContent.id));
				// An id of 0 means no spine model is found, so the hero is shown without one.
				if (iID != 0)
				{
					var resouceString = ContentManager.Instance.GetSpineResourceName(iID);
					if (ContentManager.Instance.IsResourceExists(resouceString))
					{
						ContentResLoadManager.Instance.Load(resouceString, delegate(ContentResource resource) 
						{
							var data = resource.GetData<GameObject>();
							if (null != data)
							{
								var instantiateObj = GameObject.Instantiate(data) as GameObject;
								if (null != instantiateObj)
								{
									instantiateObj.transform.SetParent(SpineNode.transform, false);
									instantiateObj.transform.localScale = Vector3.one;
									Vector3 temp = instantiateObj.transform.localPosition;
									// The unit's offsets are added to the prefab's own position,
									// and z is forced to -1.
									instantiateObj.transform.localPosition = new Vector3(temp.x + unitContent.spineInfoOffsetX, temp.y + unitContent.spineInfoOffsetY, -1);
									temp = instantiateObj.transform.localScale;
									// spineInfoScale is read as a percentage; e.g. 150 multiplies
									// the prefab's scale by 1.5.
									temp *= unitContent.spineInfoScale / 100f;
									instantiateObj.transform.localScale = temp;

									var ctrl = instantiateObj.AddComponent<SpineAnimationController>() as SpineAnimationController;
									if (null != ctrl)
									{
										ctrl.PlayIdleAnimation(true);
										ctrl.Loop = true;
									}

									var layer = instantiateObj.AddComponent<SortingLayerComponent>() as SortingLayerComponent;
									if (layer != null)
									{
										layer.LayerName = "TopMost";
									}
								}
							}
						});
					}
				}
            }
        }

        /// <summary>
        /// Page animation is turned off before the base page end runs, and the callback is invoked
        /// only after it.
        /// </summary>
        public override void PageEnd()
        {
            Application.targetFrameRate = 20;

            if (PageSystem != null)
            {
                PageSystem.PlayPageAnimation = false;
            }

            base.PageEnd();

			if (OnButtonClickedHandler != null)
			{
				OnButtonClickedHandler();
			}
        }

        public void OnButtonClicked()
        {
			// Disabling the button keeps a second click from reaching PopLastPage again while the
			// page closes.
			if (null != CloseButton)
				CloseButton.interactable = false;

            PopLastPage();
        }
    }
}
