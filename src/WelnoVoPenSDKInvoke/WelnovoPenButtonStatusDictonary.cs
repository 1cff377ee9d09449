/*
 * Keeps the last FunctionKey recorded for each pen in a static dictionary guarded by a lock.
 * SDKManager's button handler and MotionButton.Click both write it. Each write replaces the whole
 * entry, so a motion click overwrites the button result and the other way round; the entry is
 * dropped on disconnect.
 */
using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    internal class WelnovoPenButtonStatusDictonary
    {
        private static readonly Dictionary<WelnovoPen, FunctionKey> buttonsStatusDictionary = new Dictionary<WelnovoPen, FunctionKey>();

        private static readonly object lockObject = new object();

       

        /// <summary>
        /// 添加Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <param name="buttonsStatus"></param>
        public static void AddButtonStatus(WelnovoPen welnovoPen, FunctionKey buttonsStatus)
        {
            lock (lockObject)
            {
                // Adding for a pen already present replaces its status instead of merging fields.
                if (!buttonsStatusDictionary.ContainsKey(welnovoPen))
                {
                    buttonsStatusDictionary.Add(welnovoPen, buttonsStatus);
                }
                else
                {
                    buttonsStatusDictionary[welnovoPen] = buttonsStatus;
                }
            }
        }

        /// <summary>
        /// 移除Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        public static void RemoveButtonStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (buttonsStatusDictionary.ContainsKey(welnovoPen))
                {
                    buttonsStatusDictionary.Remove(welnovoPen);
                }
            }
        }

        /// <summary>
        /// 取得Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static FunctionKey GetButtonStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (buttonsStatusDictionary.Count < 0)
                {
                    return null;
                }

                // An unknown pen gives null, not an empty FunctionKey.
                if (!buttonsStatusDictionary.ContainsKey(welnovoPen))
                {
                    return null;
                }

                return buttonsStatusDictionary[welnovoPen];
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
                if (buttonsStatusDictionary.Count < 0)
                {
                    return false;
                }

                if (!buttonsStatusDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }

                return true;
            }
        }

  
    }
}
