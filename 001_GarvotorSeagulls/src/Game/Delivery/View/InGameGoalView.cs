using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class InGameGoalView : MonoBehaviour
    {
        [SerializeField] private Image goalBg;
        [SerializeField] private Sprite dailyGoalsBg;
        [SerializeField] private Sprite weeklyGoalsBg;
        [SerializeField] private GameObject goalContainer;
        [SerializeField] private TextMeshProUGUI goalCurrentValue;
        [SerializeField] private TextMeshProUGUI goalPrettyValue;

        /// <summary>
        /// Any kind that is not Daily uses the weekly background.
        /// </summary>
        public void ShowGoal(GoalKind goalKind, int targetValue) {
            goalBg.sprite = goalKind == GoalKind.Daily ? dailyGoalsBg : weeklyGoalsBg;
            goalPrettyValue.text = targetValue.ToString();
            goalContainer.SetActive(true);
        }

        /// <summary>
        /// Progress arrives as a ready-made string and is shown as it is.
        /// </summary>
        public void UpdateGoal(string progress) {
            goalCurrentValue.text = progress;
        }

        public void HideGoal() {
            goalContainer.SetActive(false);
        }
    }
}
