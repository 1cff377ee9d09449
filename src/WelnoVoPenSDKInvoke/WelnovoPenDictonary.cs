/*
 * Keeps the registered pens keyed by address in a static dictionary guarded by one lock, and
 * answers lookups by address or by pen object. SDKManager adds pens on registration and removes
 * them on disconnect. It also uses Count to switch pen input on and off, and GetBLEConnectedCount
 * to cap BLE connections. WelnovoPenFactory resolves addresses to pens through GetWelnovoPen.
 */
using Gardenor.Welnovo;
using System;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    public class WelnovoPenDictonary
    {
        /// <summary>
        /// Keyed by address; all access goes through lockObject.
        /// </summary>
        private static Dictionary<ulong, WelnovoPen> welnovoPenDictionary = new Dictionary<ulong, WelnovoPen>();
        private static readonly object lockObject = new object();

        /// <summary>
        /// 取得笔字典个数
        /// </summary>
        /// <value>笔字典个数</value>
        public static int Count
        {
            get
            {
                lock (lockObject)
                {
                    // The count covers pens of every connection type.
                    return welnovoPenDictionary.Count;
                }
            }
        }

        /// <summary>
        /// 取得笔字典中所有的Key
        /// </summary>
        /// <returns>笔字典中所有的Key</returns>
        public static Dictionary<ulong, WelnovoPen>.KeyCollection Keys
        {
            get
            {
                lock (lockObject)
                {
                    // Returns the keys of a copy taken under the lock, so a caller can read them
                    // after the lock has been released.
                    return new Dictionary<ulong, WelnovoPen>(welnovoPenDictionary).Keys;
                }
            }
        }

        /// <summary>
        /// 往字典追加笔信息
        /// </summary>
        /// <param name="address">蓝牙MAC地址</param>
        /// <param name="welnovoPen">链接笔</param>
        public static void AddWelnovoPen(ulong address, WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // A null pen is ignored and nothing is stored.
                if(welnovoPen == null)
                {
                    return;
                }

                // One pen per address: adding under an existing address replaces the pen.
                if (!welnovoPenDictionary.ContainsKey(address))
                {
                    welnovoPenDictionary.Add(address, welnovoPen);
                }
                else
                {
                    welnovoPenDictionary[address] = welnovoPen;
                }
            }
        }

        /// <summary>
        /// 从字典移除对应SkizzePen的信息
        /// </summary>
        /// <param name="welnovoPen">链接笔</param>
        public static bool RemoveWelnovoPen(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                //先判断Dictionary里有没有东西
                if (welnovoPenDictionary.Count <= 0)
                {
                    return false;
                }
                //判断字典里存不存在
                if (!welnovoPenDictionary.ContainsValue(welnovoPen))
                {
                    return false;
                }

                // ContainsValue and this loop both scan every entry, so removal by pen takes time
                // linear in the number of pens. The break is required, because removing an entry
                // inside a foreach over Keys would make the next step of the enumeration throw.
                foreach (var i in welnovoPenDictionary.Keys)
                {
                    if (welnovoPenDictionary[i] == welnovoPen)
                    {
                        welnovoPenDictionary.Remove(i);
                        break;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// 从字典移除对应address的信息
        /// </summary>
        /// <param name="address">蓝牙MAC地址</param>
        public static bool RemoveWelnovoPen(ulong address)
        {
            lock (lockObject)
            {
                //先判断Dictionary里有没有东西
                if (welnovoPenDictionary.Count <= 0)
                {
                    return false;
                }
                //判断字典里存不存在
                if (!welnovoPenDictionary.ContainsKey(address))
                {
                    return false;
                }

                // Remove returns true here because the key was just found under the same lock.
                return welnovoPenDictionary.Remove(address);
            }
        }

        public static WelnovoPen GetWelnovoPen(ulong address)
        {
            lock (lockObject)
            {
                //先判断Dictionary里有没有东西
                if (welnovoPenDictionary.Count <= 0)
                {
                    // An unknown address and an empty dictionary both give null; WelnovoPenFactory
                    // methods return early on that.
                    return null;
                }
                //判断字典里存不存在
                if (!welnovoPenDictionary.ContainsKey(address))
                {
                    return null;
                }

                return welnovoPenDictionary[address];
            }
        }
        /// <summary>
        /// 判断SkizzePen是否存在
        /// </summary>
        /// <param name="welnovoPen">链接笔</param>
        /// <returns>存在返回true</returns>
        public static bool IsExistWelnovoPen(WelnovoPen welnovoPen)
        {
            // Matches by pen object, not by address, scanning every value.
            lock (lockObject)
            {
                //先判断Dictionary里有没有东西
                if (welnovoPenDictionary.Count <= 0)
                {
                    return false;
                }
                //判断字典里存不存在
                if (welnovoPenDictionary.ContainsValue(welnovoPen))
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// 判断SkizzePen是否存在
        /// </summary>
        /// <param name="address">蓝牙MAC地址</param>
        /// <returns>存在返回true</returns>
        public static bool IsExistWelnovoPen(ulong address)
        {
            lock (lockObject)
            {
                //先判断Dictionary里有没有东西
                if (welnovoPenDictionary.Count <= 0)
                {
                    return false;
                }
                //判断字典里存不存在
                if (welnovoPenDictionary.ContainsKey(address))
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// 取得笔的蓝牙链接数
        /// </summary>
        /// <returns>个数</returns>
        public static int GetBLEConnectedCount()
        {
            int count = 0;
            lock (lockObject)
            {
                //先判断Dictionary里有没有东西
                if (welnovoPenDictionary.Count <= 0)
                {
                    return count;
                }
                // Counts only BLE pens: with three pens of which two are BLE, the result is 2. The
                // loop runs under the lock, so the count reflects a single moment.
                foreach(var item in welnovoPenDictionary.Values)
                {
                    if(item.PenConnectionType == RawDataTypes.BLE)
                    {
                        count++;
                    }
                }
            }
            return count;
        }


    }
}
