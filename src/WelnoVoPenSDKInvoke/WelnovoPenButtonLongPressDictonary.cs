/*
 * Holds one long-press flag per pen in a static dictionary. Every read and write is taken under
 * one lock, so handlers on different threads see consistent entries.
 */
using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    internal class WelnovoPenButtonLongPressDictonary
    {

        /// <summary>
        /// Pen信息字典
        /// </summary>
        private static readonly Dictionary<WelnovoPen, bool> buttonLongPressDictionary = new Dictionary<WelnovoPen, bool>();

        /// <summary>
        /// Guards only this dictionary; the other per-pen dictionaries each have their own lock.
        /// </summary>
        private static readonly object lockObject = new object();

       

        /// <summary>
        /// 添加Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <param name="status"></param>
        public static void AddButtonLongPress(WelnovoPen welnovoPen, bool status)
        {
            lock (lockObject)
            {
                // Adding for a pen that is already present overwrites its flag, so the call works
                // as a set.
                if (!buttonLongPressDictionary.ContainsKey(welnovoPen))
                {
                    buttonLongPressDictionary.Add(welnovoPen, status);
                }
                else
                {
                    buttonLongPressDictionary[welnovoPen] = status;
                }
            }
        }

        /// <summary>
        /// 移除Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        public static void RemoveButtonLongPress(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Removing a pen that is not present does nothing.
                if (buttonLongPressDictionary.ContainsKey(welnovoPen))
                {
                    buttonLongPressDictionary.Remove(welnovoPen);
                }
            }
        }

        /// <summary>
        /// 取得Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static bool GetButtonLongPress(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (buttonLongPressDictionary.Count < 0)
                {
                    return false;
                }

                // A pen with no entry reads as false, the same as an explicit false;
                // IsExistWelnovoPen tells the two apart.
                if (!buttonLongPressDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }

                return buttonLongPressDictionary[welnovoPen];
            }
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
                if (buttonLongPressDictionary.Count < 0)
                {
                    return false;
                }

                if (!buttonLongPressDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }

                return true;
            }
        }

  
    }
}
