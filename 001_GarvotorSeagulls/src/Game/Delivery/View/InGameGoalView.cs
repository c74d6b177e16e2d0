/*
 * Animates the goal popup. Every show, progress and hide request is built as an observable step
 * and pushed onto a queue that runs the steps one after another, so each request waits for the
 * earlier ones to finish. Start reads the resting position from the popup's anchored y and sets
 * the hidden position one popup height below it, so Start must run before any request. Showing
 * fills in the goal and slides the popup up at PopupSpeed. Hiding marks the goal complete, waits
 * NextPopupSpeed seconds and slides the popup back down.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Generic;
using Garvotor.UnityTranslationClient;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class InGameGoalView : MonoBehaviour
    {
        /// <summary>
        /// Filled with the current and target values, for example 3/10.
        /// </summary>
        private const string ProgressFormat = "{0}/{1}";

        public Text Description;
        public DynamicText Progress;
        public Slider CompletionBar;
        public Image GoalDistance;
        public Image GoalCurrency;
        public Image GoalJump;
        public Image Check;
        public Image NormalBackground;
        public Image CompleteBackground;
        public ParticleSystem CompletedGoalVFX;
        public ParticleSystem CompletedGoalVFX02;
        public Animator CompletedGoalVFX03;

        public string GoalCompletedTID;
        public string GoalJumpTID;
        public string GoalDistanceTID;
        public string GoalCoinsTID;

        /// <summary>
        /// Slide speed in anchored units per second; NextPopupSpeed is a delay in seconds, not a
        /// speed.
        /// </summary>
        public float PopupSpeed = 200f;
        public float NextPopupSpeed = .75f;

        /// <summary>
        /// Resting and hidden y values of the popup, both computed in Start.
        /// </summary>
        private float hidePosition;
        private float showPosition;
        private RectTransform rect;
        /// <summary>
        /// Queue of popup steps that Start subscribes through Concat.
        /// </summary>
        private Subject<IObservable<Unit>> showGoal;
        private Image[] goalIcons;
        private Image[] backgrounds;

        public void ShowGoal(GoalKind goalKind, int toAchieve)
        {
            var goalMessage = GetGoalMessage(goalKind, toAchieve);
            var goalImage = GetGoalImage(goalKind);

            // Scan starts at hidePosition and adds deltaTime × PopupSpeed each frame; with hidden
            // y 0, resting y 100 and speed 200, the slide takes 0.5 seconds, which is about 30
            // frames at 60 fps.
            var currentGoal = Observable.EveryUpdate()
                .Select(_ => Time.deltaTime)
                .Scan(hidePosition, (currentPosition, deltaTime) =>
                    currentPosition + deltaTime * PopupSpeed)
                .TakeWhile(position => position < showPosition)
                .DoOnSubscribe(() =>
                {
                    // Runs when Concat reaches this step rather than when ShowGoal is called, so
                    // the text changes only after the earlier steps have finished.
                    SetGoal(goalMessage, goalImage, toAchieve);
                })
                .Do(SetPopupPosition)
                .DoOnCompleted(() =>
                {
                    // TakeWhile completes on the first position at or past showPosition without
                    // emitting it, so the popup is snapped to the exact resting y.
                    SetPopupPosition(showPosition);
                })
                .AsUnitObservable();

            showGoal.OnNext(currentGoal);
        }

        public void UpdateGoal(int progress)
        {
            // A single immediate step, but it still waits in the queue behind any slide in
            // progress.
            var currentGoal = Observable.Return(Unit.Default)
                .Do(_ =>
                {
                    SetProgress(progress);
                });

            showGoal.OnNext(currentGoal);
        }

        public void HideGoal()
        {
            // SetComplete runs on subscription, but Delay holds back the per-frame deltas for
            // NextPopupSpeed seconds, so the completed state stays in place that long before the
            // slide down begins.
            var currentGoal = Observable.EveryUpdate()
                .Select(_ => Time.deltaTime)
                .Delay(TimeSpan.FromSeconds(NextPopupSpeed))
                .Scan(showPosition, (currentPosition, deltaTime) =>
                    currentPosition - deltaTime * PopupSpeed)
                .TakeWhile(position => position > hidePosition)
                .DoOnSubscribe(SetComplete)
                .Do(SetPopupPosition)
                .DoOnCompleted(() =>
                {
                    // Snaps to the exact hidden y, because TakeWhile drops the first position past
                    // it.
                    SetPopupPosition(hidePosition);
                })
                .DoOnCompleted(() =>
                    {
                        // Only the two particle systems are stopped once the popup is hidden; the
                        // animator is left as SetComplete set it.
                        CompletedGoalVFX.Stop();
                        CompletedGoalVFX02.Stop();
                    }
                    )
                .AsUnitObservable();

            showGoal.OnNext(currentGoal);
        }

        void Start()
        {
            // Icons and backgrounds are grouped so ActivateImage can show one image of each group
            // and hide the rest.
            goalIcons = new[]
            {
                GoalDistance,
                GoalCurrency,
                GoalJump
            };
            backgrounds = new[]
            {
                NormalBackground,
                CompleteBackground
            };

            rect = GetComponent<RectTransform>();
            showPosition = rect.anchoredPosition.y;
            // For example, a resting y of 50 and a height of 120 give a hidden y of -70.
            hidePosition = showPosition - rect.sizeDelta.y;

            // Starts off screen at twice the hide offset; x stays at the anchored one.
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, hidePosition * 2f);
            showGoal = new Subject<IObservable<Unit>>();
            // Concat subscribes to each queued step only after the one before it has completed,
            // which keeps the slides from overlapping. A step still running ends with the view.
            showGoal.Concat().TakeUntilDestroy(this).Subscribe();
        }

        /// <summary>
        /// Resets the popup for a new target: the bar runs from 0 to toAchieve, the text reads
        /// 0/toAchieve and the check mark is hidden.
        /// </summary>
        private void SetGoal(string goalMessage, Image goalImage, int toAchieve)
        {
            Description.text = goalMessage;
            CompletionBar.maxValue = toAchieve;
            CompletionBar.value = 0f;
            Progress.TextFormat = ProgressFormat;
            Progress.UpdateDisplay("0", $"{toAchieve}");
            Check.gameObject.SetActive(false);
            ActivateImage(goalImage, goalIcons);
            ActivateImage(NormalBackground, backgrounds);
        }

        private void SetProgress(int progress)
        {
            CompletionBar.value = progress;
            // The target shown in the text is read back from the bar's maxValue, which SetGoal
            // set.
            Progress.UpdateDisplay($"{progress}", $"{CompletionBar.maxValue}");
        }

        private void SetComplete()
        {
            CompletedGoalVFX.Play();
            CompletedGoalVFX02.Play();
            CompletedGoalVFX03.SetTrigger("GoalCompleted");
            CompletionBar.value = CompletionBar.maxValue;
            // The translated completion text becomes the format string, and UpdateDisplay is
            // called without values.
            Progress.TextFormat = Translate(GoalCompletedTID);
            Progress.UpdateDisplay();
            Check.gameObject.SetActive(true);
            ActivateImage(CompleteBackground, backgrounds);
        }

        private void SetPopupPosition(float position)
        {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, position);
        }

        private Image GetGoalImage(GoalKind goalKind)
        {
            // null is passed as the fallback value; given null, ActivateImage hides every icon.
            return Match.MatchValue(goalKind, (Image) null)
                .To(GoalKind.Distance, () => GoalDistance)
                .To(GoalKind.Currency, () => GoalCurrency)
                .To(GoalKind.JumpOver, () => GoalJump)
                .Map();
        }

        private string GetGoalMessage(GoalKind goalKind, int toAchieve)
        {
            // The translated text is used as a format string, with toAchieve filling {0}.
            return Match.MatchValue<GoalKind, string>(goalKind, string.Empty)
                .To(GoalKind.Distance, () => string.Format(Translate(GoalDistanceTID), toAchieve))
                .To(GoalKind.Currency, () => string.Format(Translate(GoalCoinsTID), toAchieve))
                .To(GoalKind.JumpOver, () => string.Format(Translate(GoalJumpTID), toAchieve))
                .Map();
        }

        private static void ActivateImage(Image goalImage, Image[] goalIcons)
        {
            foreach (var icon in goalIcons)
            {
                // Compares references, so only the matching image stays active.
                icon.gameObject.SetActive(icon == goalImage);
            }
        }

        private static string Translate(string tid)
        {
            // The translator is fetched from the provider on every call rather than kept.
            return TranslatorProvider.GetTranslator().Translate(tid);
        }
    }
}
