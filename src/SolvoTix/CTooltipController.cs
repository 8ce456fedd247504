/*
 * Shows queued text tooltips one at a time, fading each in and out. AddTooltip only enqueues.
 * Update starts the next tooltip whenever none is showing, and isShowing stays set from that start
 * until the fade-out tween completes. ShowTooltip sets the text, waits one frame, resizes this
 * object to the text plus the border, fades in, and schedules HideTooltip with the tooltip's time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace SolvoTix
{
	public class CTooltipController : MonoBehaviour
	{
		[Tooltip("Povinne. Objekt zobrazujici tooltipText napovedy.")]
		[SerializeField]
		private Text tooltipText;

		[Tooltip("Povinne. Pozadi napovedy.")]
		[SerializeField]
		private Image tooltipBg;

		[Tooltip("Velikost okraje ramecku napovedy")]
		[SerializeField]
		private Vector2 borderSize = new Vector2(30,5);

		[Tooltip("Pruhlednost zobrazeneho textu")]
		[SerializeField]
		private float alphaText = 1.0f;

		[Tooltip("Pruhlednost zobrazeneho pozadi")]
		[SerializeField]
		private float alphaBg = 0.5f;

		[Tooltip("Doba prechodu zobrazeni/skryti napovedy")]
		[SerializeField]
		private float fadeTime = 0.25f;
	
		private Queue<STooltipData> waitingList;
		private bool isShowing;
		private Vector2 tooltipSize;

		public System.Action OnTooltipShowAction { get; set; }

		public int QueueSize
		{
			get
			{
				// Counts the tooltip on screen as well; for example, two waiting plus one showing
				// gives 3.
				return isShowing ? waitingList.Count + 1 : waitingList.Count;
			}
		}

		private void Awake()
		{
			// CKontrola referenci pomoci assertu
			CAssert.AutoCheck<CTooltipController>(this, EObjectsToCheck.All, EPublicFieldsSettings.All);

			// Text and background start fully transparent, so the first fade-in begins from
			// invisible.
			Color color = tooltipText.color;
			color.a = 0.0f;
			tooltipText.color = color;

			color = tooltipBg.color;
			color.a = 0.0f;
			tooltipBg.color = color;

			isShowing = false;
			waitingList = new Queue<STooltipData>();
		}

		private void Update()
		{
			if(waitingList.Count > 0 && !isShowing)
			{
				isShowing = true;
				STooltipData data = waitingList.Dequeue();
				StartCoroutine(ShowTooltip(data));
			}
		}

		public void SetParams(float pAlphaText, float pAlphaBg, float pTweenTime)
		{
			// A non-positive fade time rejects the whole call and leaves both alphas unchanged;
			// otherwise the alphas are clamped into the range 0 to 1.
			if(pTweenTime <= 0.0f)
			{
				CDebug.Log("Tooltip ma nulovy cas");
				return;
			}

			alphaText = pAlphaText;
			alphaBg = pAlphaBg;
			fadeTime = pTweenTime;

			if(pAlphaText > 1.0f)
			{
				alphaText = 1.0f;
			}
			else if(pAlphaText < 0.0f)
			{
				alphaText = 0.0f;
			}

			if(pAlphaBg > 1.0f)
			{
				alphaBg = 1.0f;
			}
			else if(pAlphaBg < 0.0f)
			{
				alphaBg = 0.0f;
			}
		}

		public void AddTooltip(string pText, float pTime = 4.0f)
		{
			waitingList.Enqueue(new STooltipData(pText, pTime));
		}

		public void AddTooltip(STooltipData pTooltipData)
		{
			waitingList.Enqueue(pTooltipData);
		}

		private IEnumerator ShowTooltip(STooltipData pTooltipData)
		{
			tooltipText.text = pTooltipData.text;
			// Yields once after setting the text, so the show callback and the size measurement
			// run on the next frame.
			yield return null;
			if(OnTooltipShowAction != null)
			{
				OnTooltipShowAction();
			}

			tooltipSize.x = tooltipText.preferredWidth;
			tooltipSize.y = tooltipText.preferredHeight;
			// For example, text preferring 200 by 40 with the default border of 30 by 5 gives a
			// size delta of 230 by 45.
			transform.GetComponent<RectTransform>().sizeDelta = tooltipSize + borderSize;

			LeanTween.textAlpha(tooltipText.rectTransform, alphaText, fadeTime);
			LeanTween.alpha(tooltipBg.rectTransform, alphaBg, fadeTime);

			this.Timer(HideTooltip, pTooltipData.time, true);
		}

		private void HideTooltip()
		{
			LeanTween.textAlpha(tooltipText.rectTransform, 0.0f, fadeTime);
			// isShowing clears only when the background fade-out completes, so the next tooltip
			// waits for the whole fade-out.
			LeanTween.alpha(tooltipBg.rectTransform, 0.0f, fadeTime).setOnComplete(
				() => isShowing = false);
		}
	}

	public struct STooltipData
	{
		public string text;
		public float time;

		/// <summary>
		/// Pairs the text with the delay passed to the timer that hides it; AddTooltip uses 4 when
		/// no delay is given.
		/// </summary>
		public STooltipData(string pText, float pTime)
		{
			text = pText;
			time = pTime;
		}
	}
}
