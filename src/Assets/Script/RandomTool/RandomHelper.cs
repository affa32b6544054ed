/*
 * Picks items from a list in weighted random order, and shuffles int lists. Both methods give each
 * index a fixed part plus a random number from a generator seeded by GetRandomSeed. They then sort
 * the indices by that score, highest first, and read items in that order.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Assets.Script.RandomTool
{
    public class RandomHelper
    {
        /// <summary>
        /// 从列表随机取出count个List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<T> GetRandomList<T>(List<T> list, int count) where T: IRandomObject
        {
            // When count is zero or negative, or not smaller than the list size, the same list
            // object comes back unchanged and unshuffled.
            if (list == null || list.Count <= count || count <= 0)
            {
                return list;
            }

            int all = 0;
            //计算总的权重
            for (int i = 0; i < list.Count; i++)
            {
                all += list[i].Weight + 1;
            }
            
            Random random = new Random(GetRandomSeed());

            //随机出随机数列表
            List<KeyValuePair<int, int>> pairList = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < list.Count; i++)
            {

                //加权值的方式实现权重随机
                int v = list[i].Weight + 1 + random.Next(0, all);
                pairList.Add(new KeyValuePair<int, int>(i, v));
            }
            //排序
            pairList.Sort((kvp1, kvp2) => kvp2.Value - kvp1.Value);            

            List<T> newList = new List<T>();
            for (int i = 0; i < count; i++)
            {
	            T o = list[pairList[i].Key];
  
                newList.Add(o);
            }
            return newList;
        }

        /// <summary>
        /// rng.getbytes var
        /// </summary>
        /// <returns></returns>
        public static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            rng.Dispose();
            // Seeding from four cryptographic random bytes keeps generators made in quick
            // succession from sharing a time-based seed; the seed may be negative.
            return BitConverter.ToInt32(bytes, 0);
        }
        /// <summary>
        /// 乱序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<int> GetRandomList(List<int> list)
        {
            if (list == null || list.Count <= 0)
            {
                return list;
            }

            int weight = 1;
            int all = 0;
            //计算总的权重
            for (int i = 0; i < list.Count; i++)
            {
                all += weight + 1;
            }
            Random random = new Random(GetRandomSeed());

            //随机出随机数列表
            List<KeyValuePair<int, int>> pairList = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < list.Count; i++)
            {
                // Every score is 2 plus a number below 2n, so n = 3 gives scores 2 to 7; equal
                // scores may come out in any order.
                int v = 1 + weight + random.Next(0, all);
                pairList.Add(new KeyValuePair<int, int>(i, v));
            }
            //排序
            pairList.Sort((kvp1, kvp2) => kvp2.Value - kvp1.Value);

            List<int> newList = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                int o = list[pairList[i].Key];

                newList.Add(o);
            }
            return newList;
        }
    }
}
