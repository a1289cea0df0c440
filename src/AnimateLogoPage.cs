/*
 * A UI page type whose content initialization only forwards the page content to the base UIPage.
 */
using System.Collections;
using UnityEngine;
namespace GalriVo.Inverse
{
    public class AnimateLogoPage : UIPage
    {
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
        }
    }
}
