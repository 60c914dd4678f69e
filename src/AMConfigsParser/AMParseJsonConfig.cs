using UnityEngine;
using System.Text.Json;

namespace AMConfigsParser
{
	public class AMProjectInfo
	{
		public string[] availableLanguages;
	}

	public class AMBuildParams
	{
		public string[] language;
	}

	/// <summary>
	/// Reads the project and build configs from Resources/AMConfigs. Null when a file is missing.
	/// </summary>
	public static class AMParseJsonConfig
	{
		public static AMProjectInfo GetAMProjectInfo()
		{
			return Parse<AMProjectInfo>("AMConfigs/AMProjectInfo");
		}

		public static AMBuildParams GetAMBuildParams()
		{
			return Parse<AMBuildParams>("AMConfigs/AMBuildParams");
		}

		static T Parse<T>(string path) where T : class
		{
			TextAsset config = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			if(config == null){return null;}
			return JsonSerializer.Deserialize<T>(config.text, new JsonSerializerOptions{IncludeFields = true});
		}
	}
}
