using System;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Draws a list as cards: card i shows entry i, cards are copies of the template made only when
    /// the list outgrows the pool, and cards past the list are hidden rather than destroyed.
    /// </summary>
    public static class PooledCards
    {
        public static void Draw<TCard, TData>(List<TCard> pool, TCard template, Transform root, List<TData> entries,
            Action<TCard, TData> setUp, Action<TCard> onCreated = null) where TCard : Component
        {
            while (pool.Count < entries.Count)
            {
                var card = UnityEngine.Object.Instantiate(template, root);
                onCreated?.Invoke(card);
                pool.Add(card);
            }

            for (int i = 0; i < pool.Count; i++)
            {
                pool[i].gameObject.SetActive(i < entries.Count);
                if (i < entries.Count)
                {
                    setUp(pool[i], entries[i]);
                }
            }
        }
    }
}
