/*
 * Base for components that show the translated string for a key, re-reading it on Start, on every
 * enable and on each language-change event. Awake caches the CTranslation singleton that OnEnable
 * then subscribes to. Subclasses supply only SetText.
 */
using UnityEngine;

namespace SolvoTix
{
	public abstract class CTextMeshTranslationBase : MonoBehaviour
	{
		[Space(10)] public string key;

		private CTranslation translation;

		protected CTranslation.ShowModifier showModifier;

		protected abstract void SetText(string text);


		protected virtual void Awake()
		{
			translation = CTranslation.Instance;
		}

		protected virtual void Start()
		{
			OnLanguageChanged(translation);
		}

		protected virtual void OnEnable()
		{
			translation.OnLanguageChanged += OnLanguageChanged;
			OnLanguageChanged(translation);
		}

		protected virtual void OnDisable()
		{
			translation.OnLanguageChanged -= OnLanguageChanged;
		}

		protected virtual void OnDestroy()
		{
			translation = null;
		}

		protected virtual void OnLanguageChanged(CTranslation trans)
		{
			showModifier.modifier = CTranslation.TextShowModifier.none;
			showModifier.value = 0;

			// A null lookup leaves the shown text unchanged; the modifier is reset and then filled
			// from the current language's table when that table has the key.
			string t_Str = trans.GetText(key);
			if(t_Str != null)
			{
				if(trans.GetTextShowModifier(key, out showModifier))
				{
				}
				SetText(t_Str);
			}
		}
	}
}
