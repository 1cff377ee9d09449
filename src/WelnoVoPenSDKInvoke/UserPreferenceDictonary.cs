/*
 * Process-wide store of each pen's UserPreference, keyed by the WelnovoPen object; one static lock
 * serialises every access. Entries are added or replaced after a preference is read from or
 * written to a pen. They can be looked up by pen, or by scanning for a pen whose Address matches.
 * The address-based add and existence check first resolve the address to a pen through
 * WelnovoPenDictonary. Lookup by pen returns null for an unknown pen, while lookup by address
 * returns a default-valued struct instead.
 */
using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    internal class UserPreferenceDictonary
    {
        /// <summary>
        /// Values are structs, so readers get copies, but the byte arrays inside the button
        /// settings are shared references between the copy and the stored entry.
        /// </summary>
        private static readonly Dictionary<WelnovoPen, UserPreference> userPreferenceDictionary = new Dictionary<WelnovoPen, UserPreference>();
        private static readonly object lockObject = new object();

        public static Dictionary<WelnovoPen, UserPreference>.KeyCollection Keys
        {
            // Returns the keys of a copy taken under the lock, so enumerating them is safe while
            // another thread adds or removes.
            get { lock (lockObject) { return new Dictionary<WelnovoPen, UserPreference>(userPreferenceDictionary).Keys; } }
        }

        public static int Count
        {
            get { lock (lockObject) { return userPreferenceDictionary.Count; } }
        }

        /// <summary>
        /// ユーザー設定情報を追加する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <param name="userPreference">設定するユーザー設定情報</param>
        internal static void AddUserPreference(WelnovoPen welnovoPen, UserPreference userPreference)
        {
            lock (lockObject)
            {
                // Insert or overwrite, so a pen has at most one entry and the last write wins.
                if (!userPreferenceDictionary.ContainsKey(welnovoPen))
                    userPreferenceDictionary.Add(welnovoPen, userPreference);
                else
                    userPreferenceDictionary[welnovoPen] = userPreference;
            }
        }

        /// <summary>
        /// ユーザー設定情報を削除する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <returns>削除できた場合はTrue</returns>
        internal static bool RemoveUserPreference(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // An empty store or an unknown pen returns false without throwing.
                if (userPreferenceDictionary.Count <= 0) return false;
                if (!userPreferenceDictionary.ContainsKey(welnovoPen)) return false;
                return userPreferenceDictionary.Remove(welnovoPen);
            }
        }

        /// <summary>
        /// 指定したskizzePenオブジェクトに関連付けられたユーザー設定情報を取得する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <returns>取得したSkizzePenのユーザー設定情報</returns>
        public static UserPreference? GetUserPreference(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Null means no entry; ShortcutButton.Click treats that as nothing to do.
                if (userPreferenceDictionary.Count <= 0) return null;
                if (!userPreferenceDictionary.ContainsKey(welnovoPen)) return null;
                return userPreferenceDictionary[welnovoPen];
            }
        }

        /// <summary>
        /// Bluetoothアドレスから指定したskizzePenオブジェクトに関連付けられたユーザー設定情報を取得する。
        /// </summary>
        /// <param name="address">Bluetoothアドレス</param>
        /// <returns>取得したSkizzePenのユーザー設定情報</returns>
        internal static UserPreference GetUserPreferenceFromAddress(ulong address)
        {
            // Returned as is when nothing matches, so callers always get a struct and must check
            // its fields rather than test for null.
            UserPreference userPreference = new UserPreference();

            lock (lockObject)
            {
                if (userPreferenceDictionary.Count <= 0) return userPreference;

                // Linear scan by Address; if two pen objects share an address, whichever is
                // enumerated first wins.
                foreach (WelnovoPen pen in userPreferenceDictionary.Keys)
                {
                    if (pen.Address == address)
                    {
                        userPreference = userPreferenceDictionary[pen];
                        break;
                    }
                }
            }
            return userPreference;

        }

        /// <summary>
        /// Bluetoothアドレスから指定したskizzePenオブジェクトに関連付けられたユーザー設定情報を追加する。
        /// </summary>
        /// <param name="address">Bluetoothアドレス</param>
        /// <param name="userPreference">追加するユーザー設定情報</param>
        internal static void AddUserPreferenceFromAddress(ulong address, UserPreference userPreference)
        {
            var welnovoPen = WelnovoPenDictonary.GetWelnovoPen(address);
            // An address WelnovoPenDictonary does not know is silently dropped, and nothing is
            // stored.
            if (welnovoPen == null) return;
            AddUserPreference(welnovoPen, userPreference);
        }

        /// <summary>
        /// 指定したskizzePenオブジェクトのユーザー設定情報が存在するかを判定する。
        /// </summary>
        /// <param name="address">Bluetoothアドレス</param>
        /// <returns>判定結果、存在すればTrue 存在しなければFalseを返す。</returns>
        public static bool IsExistUserPreferenceFromAddress(ulong address)
        {
            lock (lockObject)
            {
                if (userPreferenceDictionary.Keys.Count <= 0) return false;

                // Called while this lock is held, so any lock that WelnovoPenDictonary takes is
                // acquired inside this one.
                WelnovoPen pen = WelnovoPenDictonary.GetWelnovoPen(address);
                if (pen == null) return false;
                if (!userPreferenceDictionary.ContainsKey(pen)) return false;

                return true;
            }
        }
    }    // class_end
}
