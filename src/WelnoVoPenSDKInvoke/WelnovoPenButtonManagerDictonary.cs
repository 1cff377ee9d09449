/*
 * Maps each pen to its ButtonManager in a static dictionary guarded by a lock.
 * SDKManager.GetButtonManager stores a manager the first time a pen sends a button or motion event
 * that reaches it. The disconnect handler removes the manager, so the next connection starts with
 * a fresh manager and fresh handlers.
 */
using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    internal class WelnovoPenButtonManagerDictonary
    {

        /// <summary>
        /// Pen信息字典
        /// </summary>
        private static readonly Dictionary<WelnovoPen, ButtonManager> buttonsManagerDictionary = new Dictionary<WelnovoPen, ButtonManager>();

        private static readonly object lockObject = new object();

       

        /// <summary>
        /// 添加Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <param name="buttonManager"></param>
        public static void AddButtonManager(WelnovoPen welnovoPen, ButtonManager buttonManager)
        {
            lock (lockObject)
            {
                // A second add replaces the stored manager; the handlers attached to the old
                // manager stay with it.
                if (!buttonsManagerDictionary.ContainsKey(welnovoPen))
                {
                    buttonsManagerDictionary.Add(welnovoPen, buttonManager);
                }
                else
                {
                    buttonsManagerDictionary[welnovoPen] = buttonManager;
                }
            }
        }

        /// <summary>
        /// 移除Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        public static void RemoveButtonManager(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Called on disconnect; pens that are not present are ignored.
                if (buttonsManagerDictionary.ContainsKey(welnovoPen))
                {
                    buttonsManagerDictionary.Remove(welnovoPen);
                }
            }
        }

        /// <summary>
        /// 取得Pen的信息
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static ButtonManager GetButtonManager(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (buttonsManagerDictionary.Count < 0)
                {
                    return null;
                }

                // Lookups and writes are each locked separately, so a check followed by a get can
                // still see the entry removed in between.
                if (!buttonsManagerDictionary.ContainsKey(welnovoPen))
                {
                    // A pen that is not present gets null, so callers should check
                    // IsExistWelnovoPen first.
                    return null;
                }

                return buttonsManagerDictionary[welnovoPen];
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
                if (buttonsManagerDictionary.Count < 0)
                {
                    return false;
                }

                if (!buttonsManagerDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }

                return true;
            }
        }

  
    }
}
