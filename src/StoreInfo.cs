/*
 * A base type that holds protected name, store type and requirement fields, with no behavior.
 */
namespace GalriVo.Inverse
{
	public class StoreInfo
	{
		protected string m_Name = null;
		protected string m_StoreType = null;
		protected int	 m_RequiredID;
		protected int	 m_RequiredNumber;
	}
}
