/*
 * Exposes one level row of a unit as read-only stats. The constructor stores the row, and every
 * getter forwards to the field of the same name on it, so nothing is computed or cached here.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// The stats of a unit at one level, read from the unit's level row
	/// (UnitContent.unitPropertyData); ContentManager.GetUnitLevelProperty hands them out.
	/// </summary>
	public class UnitLevelProperty
	{
		protected UnitContent.UnitProperty m_Row;

		/// <summary>
		/// Every getter reads through m_Row, so the row given here decides all values. The
		/// constructor does no check of its own.
		/// </summary>
		public UnitLevelProperty(UnitContent.UnitProperty row)
		{
			m_Row = row;
		}

		public int allyHP { get { return m_Row.allyHP; } }
		public int allyPower { get { return m_Row.allyPower; } }
		public int enemyHP { get { return m_Row.enemyHP; } }
		public int enemyPower { get { return m_Row.enemyPower; } }
		public int defend { get { return m_Row.defend; } }
		public int atb { get { return m_Row.atb; } }
		public int hitRecvValue { get { return m_Row.hitRecvValue; } }
		public int hitStunTime { get { return m_Row.hitStunTime; } }
		public int knockDwonReducePercentAttack { get { return m_Row.knockDwonReducePercentAttack; } }
		public int giveExp { get { return m_Row.giveExp; } }
		public int giveCoin { get { return m_Row.giveCoin; } }
		public int sellSoul { get { return m_Row.sellSoul; } }
		public int sellCoin { get { return m_Row.sellCoin; } }
		public int mixValue { get { return m_Row.mixValue; } }
		/// <summary>
		/// Returns the row's own list object, not a copy, so adding or removing entries changes the
		/// data seen by anyone else holding that row; skillPool below behaves the same.
		/// </summary>
		public List<UnitContent.UnitProperty.DropItemProperty> dropItem { get { return m_Row.dropItem; } }
		public List<UnitContent.UnitProperty.SkillPoolProperty> skillPool { get { return m_Row.skillPool; } }
	}
}
