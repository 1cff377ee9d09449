/*
 * Keeps an on/off flag for motion use per pen object, with every access done under one static lock
 * so callers on different threads can share it. Lookups use the dictionary's default comparer, so
 * they depend on how WelnovoPen defines equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Gardenor.Welnovo;




namespace WelnoVoPenSDKInvoke
{
    internal class WelnovoPenMotionStatusDictonary
    {
        //ユーザーのためにスキズペンの操作状態を保護して維持することなどは排他制御を行う。
        //WelnovoPen: ユーザーバインディングするスキズペンで使用する。
        //Bool: 操作状態を、0が操作を無効にする、操作有効の1に対応する。
        private static readonly Dictionary<WelnovoPen, bool> motionUseStatusDictionary = new Dictionary<WelnovoPen, bool>();
        /// <summary>
        /// Static and private, this lock guards the single dictionary across all four methods.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// スキズペンの操作状態を設定
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <param name="status"></param>
        public static void AddMotionUseStatus(WelnovoPen welnovoPen, bool status)
        {
            lock (lockObject)
            {
                // Adds or overwrites, so setting a pen twice keeps only the last status.
                if (!motionUseStatusDictionary.ContainsKey(welnovoPen))
                {
                    motionUseStatusDictionary.Add(welnovoPen, status);
                }
                else
                {
                    motionUseStatusDictionary[welnovoPen] = status;
                }
            }
        }
        /// <summary>
        /// スキズペンの操作状態を削除
        /// </summary>
        /// <param name="welnovoPen"></param>
        public static void RemoveMotionUseStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Removing a pen that is not stored does nothing.
                if (motionUseStatusDictionary.ContainsKey(welnovoPen))
                {
                    motionUseStatusDictionary.Remove(welnovoPen);
                }
            }
        }
        /// <summary>
        /// スキズペンの操作状態を取得
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static bool GetMotionUseStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (motionUseStatusDictionary.Count < 0)
                {
                    return false;
                }
                // A pen never added reads as false, the same as one set to false.
                if (!motionUseStatusDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }
                return motionUseStatusDictionary[welnovoPen];
            }
        }

        /// <summary>
        /// 存在するスキズペンのオブジェクトの確認
        /// </summary>
        /// <param name="welnovoPen"></param>
        /// <returns></returns>
        public static bool IsExistWelnovoPen(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (motionUseStatusDictionary.Count < 0)
                {
                    return false;
                }
                // Unlike GetMotionUseStatus, this reports presence only, so a pen stored with
                // false still gives true.
                if (!motionUseStatusDictionary.ContainsKey(welnovoPen))
                {
                    return false;
                }
                return true;
            }
        }
    }

}
