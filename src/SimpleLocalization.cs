using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// A small string table read from a text payload (story subtitles, a mail's text). The payload is
	/// a JSON object from id to text; a text may instead be an object from locale to text
	/// ({"id_mail_title": {"en-us": "Gift", "zh-tw": "禮物"}}), of which the current language's is
	/// used, else the first one. Each Deserialize replaces the table.
	/// </summary>
	public class SimpleLocalization
	{
		private static SimpleLocalization m_Instance;

		private Dictionary<string, JToken> m_Table = new Dictionary<string, JToken>();

		private SimpleLocalization() { }

		public static SimpleLocalization Instance
		{
			get
			{
				if (null == m_Instance)
				{
					m_Instance = new SimpleLocalization();
				}

				return m_Instance;
			}
		}

		public void Deserialize(string text)
		{
			m_Table = new Dictionary<string, JToken>();

			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			try
			{
				JObject root = JObject.Parse(text);

				foreach (KeyValuePair<string, JToken> pair in root)
				{
					m_Table[pair.Key] = pair.Value;
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("SimpleLocalization can't read its text: " + e.Message);
			}
		}

		/// <summary>
		/// The text of an id in the current language, or an empty string when the table has no such
		/// id.
		/// </summary>
		public string GetStringByID(string id)
		{
			JToken value;

			if (string.IsNullOrEmpty(id) || !m_Table.TryGetValue(id, out value) || null == value)
			{
				return string.Empty;
			}

			JObject texts = value as JObject;

			if (null == texts)
			{
				return value.Type == JTokenType.Null ? string.Empty : value.ToString();
			}

			string locale = SSLocalization.Instance.GetLocale();
			JProperty first = null;

			foreach (JProperty property in texts.Properties())
			{
				if (null == first)
				{
					first = property;
				}

				if (!string.IsNullOrEmpty(locale) && locale.Contains(property.Name))
				{
					return property.Value.ToString();
				}
			}

			return null != first ? first.Value.ToString() : string.Empty;
		}
	}
}
