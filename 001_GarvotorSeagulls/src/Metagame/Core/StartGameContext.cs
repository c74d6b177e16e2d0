using System;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Metagame.Core
{
    /// <summary>
    /// Entry point of the StartGame scene: play starts a game, shop opens the shop. The first home
    /// screen starts the metrics session and keeps itself across scenes, so its OnDestroy ends the
    /// session when the game quits.
    /// </summary>
    public class StartGameContext : MonoBehaviour
    {
        private const string UserIdKey = "UserId";

        private static MetricsService metrics;

        public UnityGameConfiguration Configuration;
        public Button PlayButton;
        public Button ShopButton;

        private readonly Core core = new Core();
        private bool ownsSession;

        private void Start()
        {
            if (metrics == null)
            {
                metrics = new UnityMetagameInfrastructure(Configuration).GetMetricsService();
                metrics.StartSession(UserId());
                ownsSession = true;
                DontDestroyOnLoad(gameObject);
            }

            UnitySoundSystem.Instance.PlayBgm(BgmEvents.Main);

            Subscribe(_ => GameSceneService.Load(), core.GameStarted);
            Subscribe(_ => core.StartGameAction.Do(Configuration.IsLocal), PlayButton.OnClickAsObservable());
            Subscribe(_ => OpenShop(), ShopButton.OnClickAsObservable());
        }

        private void OnDestroy()
        {
            if (ownsSession)
            {
                metrics.QuitSession();
                metrics = null;
            }
        }

        private static void OpenShop()
        {
            metrics.OpenShopScene();
            SceneManager.LoadScene(ScenesConfiguration.Shop.SceneName);
        }

        /// <summary>
        /// A random id made on the first start and kept in PlayerPrefs.
        /// </summary>
        private static string UserId()
        {
            if (!PlayerPrefs.HasKey(UserIdKey))
            {
                PlayerPrefs.SetString(UserIdKey, Guid.NewGuid().ToString());
            }
            return PlayerPrefs.GetString(UserIdKey);
        }

        private void Subscribe<T>(Action<T> subscriber, IObservable<T> to)
        {
            to.TakeUntilDestroy(this).Subscribe(subscriber);
        }
    }
}
