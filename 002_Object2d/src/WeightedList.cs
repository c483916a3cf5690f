/*
 * Keeps named items with weights and picks one at random in proportion to its weight.
 * AddOrChangeItem, RemoveItem and Clear keep totalWeight as the sum of all item weights.
 * ReturnItemFromWeight scales its random draw by that total.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Object2d
{
    public class WeightedList
    {
        public float totalWeight;
        public List<WeightedItem> itemList = new List<WeightedItem>();

        public WeightedList()
        {
            totalWeight = 0;
        }

        /// <summary>
        /// A name already present has WEIGHT added to its weight rather than replaced. For example,
        /// 2 plus 3 becomes 5 and the total grows by 3. A negative WEIGHT lowers both.
        /// </summary>
        public void AddOrChangeItem(String ITEM, float WEIGHT)
        {
            bool found = false;
            for (int c = 0; c < itemList.Count; c++)
            {
                if (itemList[c].item == ITEM)
                {
                    itemList[c].weight += WEIGHT;
                    totalWeight += WEIGHT;
                    found = true;
                }
            }

            if (!found)
            {
                itemList.Add(new WeightedItem(ITEM, WEIGHT));
                totalWeight += WEIGHT;
            }

        }

        public void Clear()
        {
            itemList.Clear();
            totalWeight = 0;
        }

        public bool Contains(String ITEM)
        {
            for (int c = 0; c < itemList.Count; c++)
            {
                if (itemList[c].item == ITEM)
                {
                    return true;
                }
            }

            return false;
        }

        public void RemoveItem(String ITEM)
        {
            for (int c = 0; c < itemList.Count; c++)
            {
                if (itemList[c].item == ITEM)
                {
                    // The item's weight is subtracted before it is removed, so totalWeight stays
                    // equal to the sum of the remaining weights.
                    totalWeight -= itemList[c].weight;
                    itemList.RemoveAt(c);
                }
            }
        }

        public String ReturnItemFromWeight()
        {
            // The draw is a point in [0, totalWeight), and the loop walks the running sum of
            // weights until it passes that point. Example: with A at 1 and B at 3, the total is 4.
            // A draw of 2.5 is not passed at A's sum of 1 but is passed at 4, so B is returned.
            float decimalWeight = (float)(Globals.rand.NextDouble() * totalWeight);
            float wcounter = 0;

            for (int c = 0; c < itemList.Count; c++)
            {
                wcounter += itemList[c].weight;

                if (wcounter > decimalWeight)
                {
                    return itemList[c].item;
                }
            }

            // If no running sum exceeded the draw, the last item is returned. An empty list
            // returns null.
            return itemList.Count > 0 ? itemList[itemList.Count - 1].item : null;

        }

    }
}
