namespace GalriVo.Inverse
{
	/// <summary>
	/// The table type numbers of the df.pb decode switch (ContentResource).
	/// </summary>
	public enum ContentType
	{
		CONTENT_UNIT = 21,
		CONTENT_SKILL = 22,
	}
}
