/*
 * Singleton that serves localized strings from two tables: an English fallback loaded once in
 * Init, and a current-language table loaded by SetLanguage or ChangeLanguage. Lookups try the
 * current table and fall back to English when the text is null or empty. Key existence and
 * formatting checks rely on the English table alone. Each language switch raises OnLanguageChanged
 * so subscribed components refresh, and SetLanguage uses the language picked from the OS when it
 * gets null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SolvoTix
{
	[CSingleton(true)]
	public class CTranslation : CSingleton<CTranslation>
	{
		//Custom text redering
		public enum TextShowModifier
		{
			none = 0,
			scale,
			scaleToWidth,
			scaleToParentSprite
		};

		public struct ShowModifier
		{
			public TextShowModifier modifier;
			public int value;

			public ShowModifier(TextShowModifier mod, int val)
			{
				modifier = mod;
				value = val;
			}
		};

		public event Action<CTranslation> OnLanguageChanged = null;


		public string CurrentLanguage { get; private set; }

		private string systemLanguage;
		private CTranslationData defaultTranslationData = null;
		private CTranslationData translationData = null;

		public string FontName
		{
			get
			{
				if(translationData == null)
				{
					return string.Empty;
				}
				return translationData.CurrentFont;
			}
		}

		public string DefaultFontName
		{
			get
			{
				if(defaultTranslationData == null)
				{
					return string.Empty;
				}
				return defaultTranslationData.CurrentFont;
			}
		}

		private bool inited = false;

		/// <summary>
		/// Guarded so that repeated calls load nothing twice; after Init only the English table
		/// exists, and translationData stays null until SetLanguage runs.
		/// </summary>
		protected override void Init()
		{
			if(inited)
			{
				return;
			}

			inited = true;

			AssignLanguageFromSystem();

			defaultTranslationData = new CTranslationData();
			defaultTranslationData.Load("en");
		}

		public void SetLanguage(string lang)
		{
			// Builds a fresh table on every call. If the resource is missing, the table stays
			// empty and every lookup falls back to English.
			CurrentLanguage = lang == null ? systemLanguage : lang;

			translationData = new CTranslationData();
			translationData.Load(CurrentLanguage);

			if(OnLanguageChanged != null)
			{
				OnLanguageChanged.Invoke(this);
			}
		}

		private void AssignLanguageFromSystem()
		{
			// Maps the OS language to a resource name: Slovak shares Czech, Vietnamese shares
			// Chinese, Portuguese uses br, Japanese uses jp, and any other language uses en.
			switch(Application.systemLanguage)
			{
				case SystemLanguage.Czech:
				case SystemLanguage.Slovak:
					systemLanguage = "cs";
					break;
				case SystemLanguage.German:
					systemLanguage = "de";
					break;
				case SystemLanguage.Russian:
					systemLanguage = "ru";
					break;
				case SystemLanguage.Italian:
					systemLanguage = "it";
					break;
				case SystemLanguage.Spanish:
					systemLanguage = "es";
					break;
				case SystemLanguage.Portuguese:
					systemLanguage = "br";
					break;
				case SystemLanguage.French:
					systemLanguage = "fr";
					break;
				case SystemLanguage.Chinese:
				case SystemLanguage.Vietnamese:
					systemLanguage = "zh";
					break;
				case SystemLanguage.Japanese:
					systemLanguage = "jp";
					break;
				default:
					systemLanguage = "en";
					break;
			}
		}

		public bool KeyExists(string key)
		{
			// Checks only the English table, so a key present only in the current language counts
			// as missing.
			return defaultTranslationData.KeyExists(key);
		}

		public string GetText(string key)
		{
			// Current-language text wins unless it is null or empty. For example, a key marked
			// <new> in the current file returns null there, so the English text is used instead.
			string text = translationData == null ? null : translationData.GetText(key);

			if(string.IsNullOrEmpty(text))
			{
				text = defaultTranslationData.GetText(key);
			}

			return text;
		}

		public bool GetTextShowModifier(string key, out ShowModifier modifier)
		{
			modifier.modifier = TextShowModifier.none;
			modifier.value = 0;

			// Returns true only when the current-language table has the key; modifiers are never
			// read from the English table.
			if(translationData != null && translationData.GetTextShowModifier(key, out modifier))
			{
				return true;
			}

			return false;
		}

		public string GetText(string key, params object[] args)
		{
			if(string.IsNullOrEmpty(key))
			{
				return null;
			}

			if(!KeyExists(key))
			{
				return null;
			}

   			string text = GetText(key);
			return string.Format(text,args);
		}

		public void ChangeLanguage(string lang)
		{
			// Reloads into the existing table instead of creating a new one, so SetLanguage must
			// have run first. If the resource is missing, the previous language's entries are kept
			// while CurrentLanguage still changes.
			CurrentLanguage = lang;
			translationData.Load(lang);

			if(OnLanguageChanged != null)
			{
				OnLanguageChanged.Invoke(this);
			}
		}

		public List<string> GetSupportedLanguages()
		{
			List<string> supportedLanguages = new List<string>();

			// Reads one language name per line from the Localizations/build text resource, and
			// returns null rather than an empty list when that asset is absent.
			TextAsset textAsset = Resources.Load<TextAsset>("Localizations/build");
			if(textAsset == null)
			{
				return null;
			}

			using(StringReader strReader = new StringReader(textAsset.text))
			{
				string line;
				while((line = strReader.ReadLine()) != null)
				{
					supportedLanguages.Add(line);
				}
			}

			return supportedLanguages;
		}

		protected override void OnDestroy()
		{
			// Drops all subscribers and clears both tables before the base singleton teardown.
			OnLanguageChanged = null;
			if(defaultTranslationData != null)
			{
				defaultTranslationData.Clear();
				defaultTranslationData = null;
			}

			if(translationData != null)
			{
				translationData.Clear();
				translationData = null;
			}

			base.OnDestroy();
		}
	}
}
