/*
 * A serializable list of item and weight pairs that picks one item at random, with a chance
 * proportional to its weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    [Serializable]
    public class WeightedList<T> : List<WeightedListItem<T>>
    {
        private static readonly System.Random Rnd = new System.Random();

        public T GetItem()
        {
            // An empty list yields default(T).
            if (!this.Any())
                return default;

            var totalWeight = this.Sum(x => x.Weight);
            var itemWeightIndexes = new List<WeightedListItem<T>>();

            // Builds an expanded list with one entry per unit of weight. Weights 1 and 3 give four
            // slots, three of them holding the second item.
            foreach (var item in this)
                for (var i = 0; i < item.Weight; i++)
                    itemWeightIndexes.Add(new WeightedListItem<T>(item.Item, 0));

            // The upper bound of Next is exclusive, so the index falls among the totalWeight
            // slots.
            var selectedIndex = Rnd.Next(0, totalWeight);

            return itemWeightIndexes[selectedIndex].Item;
        }
    }

    [Serializable]
    public class WeightedListItem<T>
    {
        public T Item;
        public int Weight;

        public WeightedListItem()
        {
        }

        public WeightedListItem(T item, int weight)
        {
            Item = item;
            Weight = weight;
        }

        public T GetItem
        {
            get => Item;
            set => Item = value;
        }

        public int GetWeight
        {
            get => Weight;
            set => Weight = value;
        }
    }
}
