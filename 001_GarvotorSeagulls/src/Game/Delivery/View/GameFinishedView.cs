/*
 * Drives the end-of-run screen. It hands out button clicks as observables, shows and hides the
 * game-over and second-chance popups, and writes the run's distance, currency, score and best
 * score into their text elements. SetNewHighScore has to run before ShowGameOver, because the flag
 * it sets is what makes ShowGameOver play the high-score sound. HideGameOver then clears that flag
 * for the next run.
 */
using System;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using Garvotor.Seagulls.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class GameFinishedView : MonoBehaviour, Presentation.UI.Interfaces.GameFinishedView
    {
        public GameObject GameOverPopup;
        public GameObject SecondChancePopup;
        public GameObject HighScoreIcon;

        public Button GoHomeButton;
        public Button ResetButton;
        public Button RejectButton;
        public Button AcceptButton;

        public DynamicText DistancePerRun;
        public Text CurrencyPerRun;
        public Text ScorePerRun;
        public Text HighScore;

        /// <summary>
        /// Set by SetNewHighScore, read by ShowGameOver and reset by HideGameOver, so a later game
        /// over without a new record stays silent.
        /// </summary>
        private bool highScoreBeaten;

        /// <summary>
        /// Each read wraps the button's onClick as a new observable that emits one Unit per click.
        /// </summary>
        public IObservable<Unit> GoHome
        {
            get { return GoHomeButton.OnClickAsObservable(); }
        }

        public IObservable<Unit> Restart
        {
            get { return ResetButton.OnClickAsObservable(); }
        }

        public IObservable<Unit> RejectSecondChance
        {
            get { return RejectButton.OnClickAsObservable(); }
        }

        public IObservable<Unit> AcceptSecondChance
        {
            get { return AcceptButton.OnClickAsObservable(); }
        }

        void Awake()
        {
            HighScoreIcon.SetActive(false);
        }

        public void ShowSecondChance()
        {
            SecondChancePopup.SetActive(true);
        }

        public void HideSecondChance()
        {
            SecondChancePopup.SetActive(false);
        }

        public void ShowGameOver()
        {
            ResetButton.gameObject.SetActive(true);
            GameOverPopup.SetActive(true);

            if (highScoreBeaten)
            {
                UnitySoundSystem.Instance.PlaySfx(SfxEvents.HighScore);
            }
        }

        public void HideGameOver()
        {
            GameOverPopup.SetActive(false);
            highScoreBeaten = false;
        }

        public void SetNewHighScore()
        {
            HighScoreIcon.SetActive(true);
            highScoreBeaten = true;
        }

        public void ShowDistance(float distance)
        {
            // Negative distances are shown by their magnitude and the fraction is truncated, so
            // -12.7 displays as 12.
            DistancePerRun.UpdateDisplay((int)Mathf.Abs(distance));
        }

        public void ShowCurrency(int currency)
        {
            CurrencyPerRun.text = $"{currency}";
        }

        public void ShowScore(float score)
        {
            ScorePerRun.text = $"{score}";
        }

        public void ShowHighScore(float highscore)
        {
            HighScore.text = $"{highscore}";
        }
    }
}
