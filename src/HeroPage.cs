/*
 * Empty page type that adds nothing to its UIPage base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class HeroPage : UIPage
	{
	}


}
