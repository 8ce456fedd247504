/*
 * Loads one language's text resource and parses it line by line into a dictionary from key to
 * entry. A line is either a quoted key, comment and value separated by colons with an optional
 * modifier field, or a Font line naming the font. Lookups return null for unknown keys and for
 * entries whose value contains <new>.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SolvoTix
{
	public class CTranslationData
	{
		public CTranslationData()
		{
		}

		public CTranslationData(string lang)
		{
			Load(lang);
		}

		public enum TranslationFlags
		{
			/// <summary>
			/// none is 1, while a freshly parsed entry's flag starts at 0; isNew is tested as a bit
			/// mask.
			/// </summary>
			none = 1,
			isNew = 2
		};

		public struct TranslationValue
		{
			public string text;
			public TranslationFlags flag;
			public CTranslation.ShowModifier showModifier;
		};

		private Dictionary<string, TranslationValue> data = new Dictionary<string, TranslationValue>();
		private string currentLang = "en";
		private string currentFont = string.Empty;

		public string CurrentFont
		{
			get
			{
				return currentFont;
			}
		}

		public void Load(string lang)
		{
			// The language name is recorded even when no resource exists, and in that case the
			// previously parsed data is kept.
			currentLang = lang;

			TextAsset textAsset = Resources.Load<TextAsset>("Localizations/" + lang);
			if(textAsset == null)
			{
				return;
			}

			Parse(textAsset.text);

			textAsset = null;
		}

		private void Parse(string txt)
		{
			data.Clear();
			// Key and value must be non-empty and contain no double quotes. For example,
			// "greet":"":"Hello":"1;120" gives key greet, value Hello, and modifier scale with
			// value 120.
			Regex reg = new Regex("^\"(?<key>[^\"]+)\":\"(?<comment>[^\"]*)\":\"(?<value>[^\"]+)\"(:\"(?<showModifier>[^\"]*)\")*$");
			Regex regFontName = new Regex("^Font:\"(?<fontName>[^\"]*)\"$");
			bool fontFound = false;

			using(StringReader sr_text = new StringReader(txt))
			{
				string line = null;
				while((line = sr_text.ReadLine()) != null)
				{
					Match m = reg.Match(line);
					// Only the first Font line is taken; later Font lines do not match the entry
					// pattern and are skipped.
					if(!fontFound)
					{
						Match fontMatch = regFontName.Match(line);
						if(fontMatch.Success)
						{
							currentFont = fontMatch.Groups["fontName"].Value;
							fontFound = true;
							continue;
						}
					}

					if(m.Success)
					{
						TranslationValue value = new TranslationValue();
						value.text = m.Groups["value"].Value;
						// Turns the two-character escape backslash-n into a real newline.
						value.text = value.text.Replace("\\n", "\n");

						if(value.text.IndexOf("<new>") != -1)
						{
							value.flag |= TranslationFlags.isNew;
						}

						string modGroupVal = m.Groups["showModifier"].Value;
						value.showModifier = new CTranslation.ShowModifier(CTranslation.TextShowModifier.none, 0);
						if(!string.IsNullOrEmpty(modGroupVal))
						{
							// A modifier field with more than two parts keeps only the mode, and a
							// non-numeric part leaves its default in place.
							string[] modValues = modGroupVal.Split(';');
							if(modValues.Length >= 1)
							{
								int modValue = 0;
								if(int.TryParse(modValues[0], out modValue))
								{
									value.showModifier.modifier = (CTranslation.TextShowModifier)modValue;
								}
							}

							if(modValues.Length == 2)
							{
								int modSubValue = 0;
								if(int.TryParse(modValues[1], out modSubValue))
								{
									value.showModifier.value = modSubValue;
								}
							}
						}

						// Keys must be unique, because a repeated key makes Add throw
						// ArgumentException.
						data.Add(m.Groups["key"].Value, value);
					}
				}
			}

			reg = null;
		}

		public bool KeyExists(string key)
		{
			if(string.IsNullOrEmpty(key))
			{
				return false;
			}

			return data.ContainsKey(key);
		}

		public bool GetTextShowModifier(string key, out CTranslation.ShowModifier modifier)
		{
			modifier.modifier = CTranslation.TextShowModifier.none;
			modifier.value = 0;

			if(string.IsNullOrEmpty(key))
			{
				return false;
			}

			if(!KeyExists(key))
			{
				return false;
			}

			modifier = data[key].showModifier;
			return true;
		}

		public string GetText(string key)
		{
			if(!KeyExists(key))
			{
				return null;
			}

			// Entries marked <new> are treated as untranslated and return null, which makes
			// CTranslation fall back to English.
			if(HasFlag(key, TranslationFlags.isNew))
			{
				return null;
			}

			return data[key].text;
		}

		private bool HasFlag(string key, TranslationFlags flag)
		{
			if(!KeyExists(key))
			{
				return false;
			}

			// Every bit of flag must be set; for example, an entry flagged isNew (2) matches
			// isNew.
			return (data[key].flag & flag) == flag;
		}

		public void Clear()
		{
			data.Clear();
		}

		public string GetFont()
		{
			return null;
		}
	}
}
