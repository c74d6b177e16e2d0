/*
 * Updates the in-run HUD: animated counters for score and currency, particle bursts for glitter,
 * bonus score and a beaten high score, a radial fill for the bonzo timer, a seconds countdown for
 * pause, and timer widgets and effect objects for power-ups. The only state kept here is the bonzo
 * duration, and SetBonzoTime must store it before UpdateBonzoTimer computes a fill from it.
 * Power-up timers are spawned from a prefab and end their own lifetime. PowerUpTimerStatus shows
 * or hides their shared container depending on the game mode.
 */
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Generic;
using NFluent;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class GameFlowBehavior : MonoBehaviour
    {
        public Image TrophyIcon;
        public Sprite HighscoreIcon;
        public DynamicText Currency;
        public DynamicText Score;
        public Text PauseTimer;

        public ParticleSystem HighscoreVfx;
        public ParticleSystem GlitterVfx;
        public ParticleSystem BonusScoreVfx;
        public ParticleSystem BonusScoreVfx2;
        public Animator TrophyAnimator;

        public GameObject BonzoTimer;
        public Image BonzoTimerImage;

        public Transform TimerContainer;
        public GameObject TimerPrefab;
        public GameObject DoubleGoalVfx;
        public GameObject DoubleCoinVfx;

        public PowerupSprite[] PowerupSprites;

        /// <summary>
        /// Divisor used by UpdateBonzoTimer; it stays zero until SetBonzoTime runs.
        /// </summary>
        private float bonzoModeTime;

        public void UpdateScore(int score)
        {
            Score.UpdateDisplay(score);
        }

        public void UpdateCurrency(int currency)
        {
            Currency.UpdateDisplay(currency);
        }

        public void EmmitGlitter()
        {
            GlitterVfx.Emit(4);
        }

        public void EndBonzoTimer()
        {
            BonzoTimer.SetActive(false);
        }

        public void UpdateBonzoTimer(float time)
        {
            // The fill drains from full as time grows: with bonzoModeTime 10 and time 4, the fill
            // is 1 - 0.4 = 0.6.
            BonzoTimerImage.fillAmount = 1 - time / bonzoModeTime;
        }

        public void SetBonzoTime(float time)
        {
            bonzoModeTime = time;
        }

        public void StartBonzoTimer()
        {
            BonzoTimer.SetActive(true);
            BonzoTimerImage.fillAmount = 1;
        }

        public void StartPowerUpTimer(PowerUp powerUp)
        {
            // The widget is parented under TimerContainer, so PowerUpTimerStatus hides it together
            // with the container; TimerBehaviour destroys it when its countdown ends.
            var timer = Instantiate(TimerPrefab, TimerContainer);
            var timerBehavior = timer.GetComponent<TimerBehaviour>();
            timerBehavior.Initialize(powerUp.Timer, powerUp.Duration, MatchPowerupSprite(powerUp.Type));
        }

        /// <summary>
        /// The Unit parameter gives this method the shape of Action&lt;Unit&gt;, so it can be
        /// passed straight to Subscribe on a Unit stream.
        /// </summary>
        public void HighscoreBeaten(Unit _)
        {
            HighscoreVfx.Play();
            TrophyIcon.sprite = HighscoreIcon;
        }

        public void OnBonusScore()
        {
            BonusScoreVfx.Play();
            BonusScoreVfx2.Play();
            TrophyAnimator.SetTrigger("Boost");
        }

        public void StartPauseTimer(float time)
        {
            PauseTimer.text = string.Empty;

            // The cast truncates toward zero, so 2.7 shows "2", while anything under one second,
            // negatives included, clears the text.
            var seconds = (int)time;
            PauseTimer.text = seconds < 1 ? string.Empty : seconds.ToString();
        }

        public void PlayVfx(PowerUpType powerup)
        {
            // Only DoubleCoins and DoubleGoalScore have an effect object; every other type falls
            // through with no visible change.
            switch (powerup)
            {
                case PowerUpType.Boots:
                    break;
                case PowerUpType.DoubleCoins:
                    PlayDoubleCoinVfx();
                    break;
                case PowerUpType.CoinMagnet:
                    break;
                case PowerUpType.DoubleGoalScore:
                    PlayDoubleGoalVfx();
                    break;
                case PowerUpType.NoPowerUp:
                default:
                    break;
            }
        }

        public void StopVfx(PowerUpType powerup)
        {
            switch (powerup)
            {
                case PowerUpType.Boots:
                    break;
                case PowerUpType.DoubleCoins:
                    StopDoubleCoinVfx();
                    break;
                case PowerUpType.CoinMagnet:
                    break;
                case PowerUpType.DoubleGoalScore:
                    StopDoubleGoalVfx();
                    break;
                case PowerUpType.NoPowerUp:
                default:
                    break;
            }
        }

        public void StopAllVfx()
        {
            StopDoubleCoinVfx();
            StopDoubleGoalVfx();
        }

        public void PlayDoubleGoalVfx()
        {
            DoubleGoalVfx.SetActive(true);
        }

        public void StopDoubleGoalVfx()
        {
            DoubleGoalVfx.SetActive(false);
        }

        public void PlayDoubleCoinVfx()
        {
            DoubleCoinVfx.SetActive(true);
        }

        public void StopDoubleCoinVfx()
        {
            DoubleCoinVfx.SetActive(false);
        }

        public void PowerUpTimerStatus(GameMode gameMode)
        {
            // Timers are visible only in WillyMode; any other mode deactivates the container and
            // every timer under it.
            TimerContainer.gameObject.SetActive(gameMode == GameMode.WillyMode);
        }

        private Sprite MatchPowerupSprite(PowerUpType powerUpType)
        {
            // First throws InvalidOperationException when no entry matches, so PowerupSprites
            // needs an entry for every type a timer is started for; when types repeat, the
            // earliest entry wins.
            return PowerupSprites.First(pus => pus.Powerup == powerUpType).Sprite;
        }
    }
}
