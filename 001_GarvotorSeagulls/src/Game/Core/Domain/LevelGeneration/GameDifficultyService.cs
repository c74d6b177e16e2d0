/*
 * Chooses the difficulty of regular chunks from a timed sequence of weighted difficulty sets. The
 * service starts on the first configured set. Each time the time accumulated since the last switch
 * exceeds the current set's duration, it moves on to the next set, and after the last set it stays
 * put. GetChunkDifficulty draws from the current set's weighted list on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Generic;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
    [Serializable]
    public class WeightedDifficulty : WeightedListItem<ChunkDifficulty>
    {
        public WeightedDifficulty(){}
        public WeightedDifficulty(ChunkDifficulty item, int weight) : base(item, weight)
        {
        }

    }

    /// <summary>
    /// The public fields are what serialization fills; the properties only wrap them.
    /// </summary>
    [Serializable]
    public class GameDifficultySet
    {
        public float duration;

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public List<WeightedDifficulty> difficulties;

        public List<WeightedDifficulty> Difficulties
        {
            get { return difficulties; }
            set { difficulties = value; }
        }
    }

    public class GameDifficultyService : DifficultyService
    {
        public GameDifficultyService(IObservable<float> timeLine, IEnumerable<GameDifficultySet> difficultyConfig)
        {
            // An empty config makes First throw here, so at least one set is required.
            this.difficultyConfig = difficultyConfig.ToArray();
            currentConfigIndex = 0;
            SetCurrentDifficultySet(difficultyConfig.First());
            var firstConfigTime = this.difficultyConfig[currentConfigIndex].Duration;
            TickTime(timeLine, firstConfigTime, CycleDifficultySet);
        }

        /// <summary>
        /// Each read makes a new draw; the value is not cached.
        /// </summary>
        public ChunkDifficulty GetChunkDifficulty => currentDifficultySet.GetItem();

        private float time;
        private readonly GameDifficultySet[] difficultyConfig;
        private float changeTimeDifficulty;
        private int currentConfigIndex;
        private WeightedList<ChunkDifficulty> currentDifficultySet;

        /// <summary>
        /// Once the index passes the end, nothing more is scheduled and the last set stays in
        /// effect. Example with durations 30 and 60: set two takes over once summed time exceeds
        /// 30, and 60 later the index moves past the end while set two remains.
        /// </summary>
        private void CycleDifficultySet(IObservable<float> timeLine)
        {
            currentConfigIndex++;
            if(currentConfigIndex < difficultyConfig.Length)
            {
                SetCurrentDifficultySet(difficultyConfig[currentConfigIndex]);
                var nextConfigTime = difficultyConfig[currentConfigIndex].Duration;                
                TickTime(timeLine, nextConfigTime, CycleDifficultySet);
            }
        }

        private void SetCurrentDifficultySet(GameDifficultySet difficultySet)
        {
            // Rebuilds the list from scratch, copying the item and weight of each configured
            // entry.
            currentDifficultySet = new WeightedList<ChunkDifficulty>();
            foreach(var diff in difficultySet.Difficulties)
            {
                currentDifficultySet.Add(new WeightedDifficulty(diff.Item, diff.Weight));
            }
        }

        private static void TickTime(IObservable<float> timeline, float tickTime, Action<IObservable<float>> doOnTick)
        {
            // The running total starts at zero on each call, so each duration counts from the
            // moment its set took over. First ends this subscription after the first total above
            // tickTime.
            timeline.Scan(0f, (total, dt) => total + dt).First(total => total > tickTime)
                .Subscribe(_ => doOnTick(timeline));
        }
    }
}
