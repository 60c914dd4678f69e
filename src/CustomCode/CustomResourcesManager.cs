using UnityEngine;

namespace CustomCode
{
	/// <summary>
	/// Reloads the texts when the device's language changed since the last look.
	/// </summary>
	public class CustomResourcesManager
	{
		public static readonly CustomResourcesManager Instance = new CustomResourcesManager();

		SystemLanguage lastLanguage = Application.systemLanguage;

		public void OnApplicationInactive()
		{
			if(Application.systemLanguage != lastLanguage)
			{
				lastLanguage = Application.systemLanguage;
				//The scene's Parser chooses the language again
				Parser parser = Object.FindObjectOfType<Parser>();
				if(parser != null){parser.Invoke("Start", 0f);}
			}
		}
	}
}
