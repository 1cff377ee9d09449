/*
 * Per-pen boolean flag recording whether the pen's button functions are in use, kept in a static
 * dictionary keyed by the WelnovoPen object and guarded by one lock. Add sets or overwrites the
 * flag and Remove drops it. Get reads it, giving false for a pen with no entry. IsExistWelnovoPen
 * tells whether any value has been stored for the pen.
 */
using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{

    /// <summary>
    /// ボタンのキー操作を行う際、WelnovoPenのボタン機能使用状態を操作する用のクラス
    /// </summary>
    internal class WelnovoPenButtonUseStatusDictonary
    {
        /// <summary>
        /// Lookups depend on WelnovoPen equality, and there is one entry per pen shared by all
        /// callers.
        /// </summary>
        private static readonly Dictionary<WelnovoPen, bool> buttonUseStatusDictionary = new Dictionary<WelnovoPen, bool>();
        private static readonly object lockObject = new object();

        /// <summary>
        /// 指定したSkizzePenのボタン機能使用状態を追加する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <param name="status">設定するボタン機能使用状態</param>
        public static void AddButtonUseStatus(WelnovoPen welnovoPen, bool status)
        {
            lock (lockObject)
            {
                // Insert or overwrite, so repeated calls keep only the latest status.
                if (!buttonUseStatusDictionary.ContainsKey(welnovoPen))
                    buttonUseStatusDictionary.Add(welnovoPen, status);
                else
                    buttonUseStatusDictionary[welnovoPen] = status;
            }
        }

        /// <summary>
        /// 指定したSkizzePenのボタン機能使用状態を削除する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        public static void RemoveButtonUseStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Removing a pen with no entry does nothing.
                if (buttonUseStatusDictionary.ContainsKey(welnovoPen))
                    buttonUseStatusDictionary.Remove(welnovoPen);
            }
        }

        /// <summary>
        /// 指定したSkizzePenのボタン機能使用状態を取得する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <returns>welnovoPenオブジェクトのボタン機能使用状態</returns>
        public static bool GetButtonUseStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (buttonUseStatusDictionary.Count < 0) return false;
                // A missing pen reads as false, the same as a stored false; IsExistWelnovoPen
                // separates the two.
                if (!buttonUseStatusDictionary.ContainsKey(welnovoPen)) return false;
                return buttonUseStatusDictionary[welnovoPen];
            }
        }

        /// <summary>
        /// 指定したSkizzePenがKeyCollectionに存在するかを判定する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <returns>skizzPenオブジェクトが存在するかどうかの判定結果</returns>
        public static bool IsExistWelnovoPen(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (buttonUseStatusDictionary.Count < 0) return false;
                // True as soon as any status, even false, has been stored for the pen.
                if (!buttonUseStatusDictionary.ContainsKey(welnovoPen)) return false;
                return true;
            }
        }

    }    // class_end
}
