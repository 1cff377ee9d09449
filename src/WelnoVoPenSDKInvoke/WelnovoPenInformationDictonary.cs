/*
 * Keeps one PenInformation per connected pen in a static table shared by all callers, with every
 * read and write done under a single lock. Entries are added when a pen registers, replaced when
 * its battery level changes, and removed when the pen disconnects. Lookups use the pen object
 * itself as the key.
 */
using Gardenor.Welnovo;
using System;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// Like the other per-pen tables, this one is guarded by a lock.
    /// </summary>
    internal class WelnovoPenInformationDictonary
    {

        /// <summary>
        /// Keyed by the pen object, unlike WelnovoPenDictonary, which is keyed by Bluetooth
        /// address.
        /// </summary>
        private static readonly Dictionary<WelnovoPen, PenInformation> penInformationDictionary = new Dictionary<WelnovoPen, PenInformation>();
        private static readonly object lockObject = new object();

        /// <summary>
        /// 添加Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <param name="penInformation"></param>
        public static void AddPenInformation(WelnovoPen welnovoPen, PenInformation penInformation)
        {
            lock (lockObject)
            {
                if (!penInformationDictionary.ContainsKey(welnovoPen))
                {
                    penInformationDictionary.Add(welnovoPen, penInformation);
                }
                else
                {
                    // A second add for the same pen replaces the stored information instead of
                    // throwing. This is what lets the battery handler write back an updated entry.
                    penInformationDictionary[welnovoPen] = penInformation;
                }
            }
        }

        /// <summary>
        /// 移除Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        public static void RemovePenInformation(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (penInformationDictionary.ContainsKey(welnovoPen))
                {
                    // Removing a pen that is not present does nothing.
                    penInformationDictionary.Remove(welnovoPen);
                }
            }
        }

        /// <summary>
        /// 取得Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static PenInformation GetPenInformation(WelnovoPen welnovoPen)
        {
            // A pen that is not present gets a new PenInformation rather than null.
            PenInformation ret = new PenInformation();
            lock (lockObject)
            {
                if (penInformationDictionary.Count < 0)
                {
                    return ret;
                }

                if (penInformationDictionary.ContainsKey(welnovoPen))
                {
                    ret = penInformationDictionary[welnovoPen];
                }
            }

            return ret;
        }

        /// <summary>
        /// 判断笔是否在字典中
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static bool IsExistWelnovoPen(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (penInformationDictionary.Count < 0)
                {
                    return false;
                }

                if (!penInformationDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }
            }

            // True is returned only after the key check passes inside the lock. The answer can
            // change once the lock is released, for example if the pen disconnects before the
            // caller acts on it.
            return true;
        }

    }
}
