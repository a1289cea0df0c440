using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// One named SeedMetrics event with its attributes (what happened) and metrics (how much).
	/// Send writes it, with the time it was sent, to the log as one line, which is where the
	/// SeedMetrics records of a run are read from.
	/// </summary>
	public class SeedMetricsEvent
	{
		private readonly string m_Name;
		private readonly List<KeyValuePair<string, string>> m_Attributes = new List<KeyValuePair<string, string>>();
		private readonly List<KeyValuePair<string, string>> m_Metrics = new List<KeyValuePair<string, string>>();

		public SeedMetricsEvent(string name)
		{
			m_Name = name;
		}

		public void AddAttribute(string name, object value)
		{
			m_Attributes.Add(new KeyValuePair<string, string>(name, ToText(value)));
		}

		public void AddMetric(string name, object value)
		{
			m_Metrics.Add(new KeyValuePair<string, string>(name, ToText(value)));
		}

		public void Send()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("SeedMetrics ").Append(m_Name).Append(' ').Append(DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
			Append(builder, " attributes", m_Attributes);
			Append(builder, " metrics", m_Metrics);

			Debug.Log(builder.ToString());
		}

		private static void Append(StringBuilder builder, string title, List<KeyValuePair<string, string>> values)
		{
			builder.Append(title).Append(" {");

			for (int i = 0; i < values.Count; ++i)
			{
				builder.Append(i == 0 ? " " : ", ").Append(values[i].Key).Append(": ").Append(values[i].Value);
			}

			builder.Append(" }");
		}

		private static string ToText(object value)
		{
			if (null == value)
			{
				return string.Empty;
			}

			IFormattable formattable = value as IFormattable;

			return null != formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}
	}
}
