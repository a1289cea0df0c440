/*
 * Declares a plain data class of six protected fields, with no methods or constructors of its own.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class GatchaInfo 
	{
		protected string m_Name;
		
		protected string m_Image;
		
		protected GATCHA_TYPE m_GatchaType;
		
		protected int m_RequiredID;
		
		protected int m_RequiredNumber;
		
		protected int m_MaxDrawNumber;
	}
}
