namespace GalriVo.Inverse
{
	/// <summary>
	/// The table type numbers of the df.pb decode switch (ContentResource). The tables of types 1 to 6
	/// exist once, as content id 1; the others exist once per id.
	/// </summary>
	public enum ContentType
	{
		CONTENT_CONFIG = 1,
		CONTENT_BASIC_SKILL = 2,
		CONTENT_LEVEL_FLOW = 3,
		CONTENT_LOCALIZATION = 4,
		CONTENT_STORE = 5,
		CONTENT_BASIC_EQUIPMENT = 6,
		CONTENT_UNIT = 21,
		CONTENT_SKILL = 22,
		CONTENT_SCENE = 23,
		CONTENT_LEVEL = 24,
		CONTENT_IMAGE = 51,
		CONTENT_SOUND = 52,
	}
}
