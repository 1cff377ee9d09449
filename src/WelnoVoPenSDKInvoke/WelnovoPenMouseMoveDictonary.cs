using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ボタンのキー操作を行う際、WelnovoPenのマウス移動操作の状態を操作する用のクラス
    /// </summary>
    internal class WelnovoPenMouseMoveDictonary
    {
        /// <summary>
        /// Keyed by the pen object itself, so lookups depend on WelnovoPen equality; one entry per
        /// pen, shared by all callers through static state.
        /// </summary>
        private static readonly Dictionary<WelnovoPen, bool> mouseMoveDictionary = new Dictionary<WelnovoPen, bool>();
        private static readonly object lockObject = new object();

        /// <summary>
        /// 指定したSkizzePenのマウス移動状態を追加する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <param name="status">設定するマウス移動状態</param>
        public static void AddMouseMoveStatus(WelnovoPen welnovoPen, bool status)
        {
            // Add doubles as update: an existing pen has its status overwritten, so calling it
            // repeatedly never throws on a duplicate key.
            lock (lockObject)
            {
                if (!mouseMoveDictionary.ContainsKey(welnovoPen))
                    mouseMoveDictionary.Add(welnovoPen, status);
                else
                    mouseMoveDictionary[welnovoPen] = status;
            }
        }

        /// <summary>
        /// 指定したSkizzePenのマウス移動状態を消去する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzPenオブジェクト</param>
        public static void RemoveMouseMoveStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Removing a pen that was never added is a no-op.
                if (mouseMoveDictionary.ContainsKey(welnovoPen))
                    mouseMoveDictionary.Remove(welnovoPen);
            }
        }

        /// <summary>
        /// 指定したSkizzePenのマウス移動状態を取得する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <returns>welnovoPenオブジェクトのマウス移動状態</returns>
        public static bool GetMouseMoveStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // Count is never negative, so this guard never returns; the key check below
                // decides the result.
                if (mouseMoveDictionary.Count < 0) return false;
                // A pen with no entry reads as false, the same as a stored false; use
                // IsExistWelnovoPen to tell them apart.
                if (!mouseMoveDictionary.ContainsKey(welnovoPen)) return false;
                return mouseMoveDictionary[welnovoPen];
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
                if (mouseMoveDictionary.Count < 0) return false;
                if (!mouseMoveDictionary.ContainsKey(welnovoPen)) return false;
                return true;
            }
        }

    }    // class_end
}
