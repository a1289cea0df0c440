namespace GalriVo.Inverse
{
	/// <summary>
	/// The effects of one skill property of a custom skill, as a match skill and as a team skill: the
	/// basic skill's default effects with the custom skill's overrides applied on top
	/// (ContentManager.GetSkillEffect).
	/// </summary>
	public class SkillEffectOfContent
	{
		public enum BuffType
		{
			TYPE_BUFF = 1,
		}

		public SkillEffect MatchSkill;
		public SkillEffect TeamSkill;

		public SkillEffectOfContent()
		{
			MatchSkill = new SkillEffect();
			TeamSkill = new SkillEffect();
		}

		/// <summary>
		/// Loads the defaults first and the overrides after them; SkillEffect.Load keeps the parts an
		/// override does not set, and a null effect changes nothing.
		/// </summary>
		public void Load(SkillEffectProperty defaultMatchSkill, SkillEffectProperty defaultTeamSkill, SkillEffectProperty overrideMatchSkill, SkillEffectProperty overrideTeamSkill)
		{
			MatchSkill.Load(defaultMatchSkill);
			MatchSkill.Load(overrideMatchSkill);
			TeamSkill.Load(defaultTeamSkill);
			TeamSkill.Load(overrideTeamSkill);
		}
	}
}
