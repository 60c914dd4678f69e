/*
 * Picks the localization language at start from two JSON configs: the languages requested for the
 * build and the languages the project offers. Start copies both arrays into lists and calls
 * SetLanguages only when the build asks for at least one language. SetLanguages drops requested
 * codes the project lacks. Among those left it prefers a code matching the device's system
 * language, then EN, then the first one. If either config is missing, a warning is logged and
 * Localization.language is not touched.
 */
using System.Collections.Generic;
using System;
using AMConfigsParser;
using UnityEngine;

public class Parser : MonoBehaviour
{
    /// <summary>
    /// Index-aligned with sys_languages: the selection loop reads both arrays with the same i, so
    /// they must keep the same length and order.
    /// </summary>
    private string[] languages = { "EN", "CN", "DE", "ES", "FR", "IT", "JP", "KR", "PL", "PT", "RU", "GB", "AU", "TR", "IN", "DK" };
    /// <summary>
    /// GB and AU also map to English, but the loop stops at the first match. On an English device
    /// EN is chosen if it is built, else GB, else AU.
    /// </summary>
    private SystemLanguage[] sys_languages = { SystemLanguage.English,
                                               SystemLanguage.Chinese,
                                               SystemLanguage.German,
                                               SystemLanguage.Spanish,
                                               SystemLanguage.French,
                                               SystemLanguage.Italian,
                                               SystemLanguage.Japanese,
                                               SystemLanguage.Korean,
                                               SystemLanguage.Polish,
                                               SystemLanguage.Portuguese,
                                               SystemLanguage.Russian,
                                               SystemLanguage.English, 
                                               SystemLanguage.English,
                                               SystemLanguage.Turkish, 
                                               SystemLanguage.Hindi,     
                                               SystemLanguage.Danish
                                             };
    private List<string> avaliable_languages;

    [HideInInspector]
    public List<string> build_languages;
    [HideInInspector]
    public string payment;


	void Start()
    {
        AMProjectInfo proj_info = AMParseJsonConfig.GetAMProjectInfo();
        AMBuildParams build_params = AMParseJsonConfig.GetAMBuildParams();

        if((proj_info != null) && (build_params != null))
        {
            build_languages = new List<string>();
            for (int i = 0; i < build_params.language.Length; ++i)
            {
                build_languages.Add(build_params.language[i]);
            }

            avaliable_languages = new List<string>();
            for (int i = 0; i < proj_info.availableLanguages.Length; ++i)
            {
                avaliable_languages.Add(proj_info.availableLanguages[i]);
            }

            // With an empty build list nothing is set.
            if (build_languages.Count > 0) SetLanguages();
        }
        else Debug.LogWarning("MAD TEMPLATE WARNING: Parser could not found config files or AMConfigParser script. Localization isn't set!");
	}

    void SetLanguages()
    {
        // Unavailable codes are collected first and removed after the loop, because removing
        // during the indexed loop would shift the list and skip the next entry.
        List<string> items_to_remove = new List<string>();
        for (int i = 0; i < build_languages.Count; ++i)
        {
            if(!avaliable_languages.Contains(build_languages[i]))
            {
                Debug.LogError("MAD TEMPLATE WARNING: Language " + build_languages[i] + " is not avaliable for this project");
                items_to_remove.Add(build_languages[i]);
            }
        }
        foreach(string str in items_to_remove)
        {
            build_languages.Remove(str);
        }

        if(build_languages.Count == 0)
        {
            Debug.LogWarning("MAD TEMPLATE WARNING: No avaliable languages found!");
            return;
        }

        // The system language check applies only when more than one language remains. A single
        // language is used as is.
        if (build_languages.Count > 1)
        {
            // This default stands when no system language matches. For example, build {DE, FR} on
            // a Japanese device gives DE.
            Localization.language = build_languages.Contains(languages[0]) ? languages[0] : build_languages[0];

            for (int i = 0; i < languages.Length; ++i)
            {
                // Example: build {EN, RU} on a Russian device leaves EN as the default, then
                // matches at i = 10, so RU is chosen.
                if (Application.systemLanguage == sys_languages[i] && build_languages.Contains(languages[i]))
                {
                    Localization.language = languages[i];
                    break;
                }
            }
        }
        else
            Localization.language = build_languages[0];
    }
}
