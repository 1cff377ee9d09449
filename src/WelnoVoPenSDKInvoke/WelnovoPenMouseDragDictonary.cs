/*
 * Per-pen mouse-drag flag in a static dictionary keyed by the WelnovoPen object, with one lock
 * around every read and write. Add sets or replaces the flag and Remove drops it. Get returns the
 * stored value, or false when the pen has none, and IsExistWelnovoPen reports whether an entry
 * exists at all. Each method is atomic only on its own, so a check followed by a set can
 * interleave with another thread.
 */
using Gardenor.Welnovo;
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// SDKBase.Mouse.MouseDragメソッド用の、WelnovoPenのマウスドラッグ状態を操作するためのクラス
    /// </summary>
    internal class WelnovoPenMouseDragDictonary
    {
        /// <summary>
        /// One entry per pen, found through WelnovoPen equality.
        /// </summary>
        private static readonly Dictionary<WelnovoPen, bool> mouseDragDictionary = new Dictionary<WelnovoPen, bool>();
        private static readonly object lockObject = new object();

        /// <summary>
        /// 指定したSkizzePenのマウスドラッグ状態を追加する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <param name="status">設定するマウスドラッグ状態</param>
        public static void AddMouseDragStatus(WelnovoPen welnovoPen, bool status)
        {
            lock (lockObject)
            {
                // Overwrites any earlier status, so only the latest call counts.
                if (!mouseDragDictionary.ContainsKey(welnovoPen))
                    mouseDragDictionary.Add(welnovoPen, status);
                else
                    mouseDragDictionary[welnovoPen] = status;
            }
        }

        /// <summary>
        /// 指定したSkizzePenのマウスドラッグ状態を削除する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        public static void RemoveMouseDragStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                // A pen with no entry is ignored without error.
                if (mouseDragDictionary.ContainsKey(welnovoPen))
                    mouseDragDictionary.Remove(welnovoPen);
            }
        }

        /// <summary>
        /// 指定したSkizzePenのマウスドラッグ状態を取得する。
        /// </summary>
        /// <param name="welnovoPen">対象のskizzePenオブジェクト</param>
        /// <returns>welnovoPenオブジェクトのマウスドラッグ状態</returns>
        public static bool GetMouseDragStatus(WelnovoPen welnovoPen)
        {
            lock (lockObject)
            {
                if (mouseDragDictionary.Count < 0) return false;
                // Unknown pens report false, indistinguishable from a stored false;
                // IsExistWelnovoPen separates the two cases.
                if (!mouseDragDictionary.ContainsKey(welnovoPen)) return false;
                return mouseDragDictionary[welnovoPen];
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
                if (mouseDragDictionary.Count < 0) return false;
                // Counts a stored false as present, unlike GetMouseDragStatus.
                if (!mouseDragDictionary.ContainsKey(welnovoPen)) return false;
                return true;
            }
        }
    }    // class_end
}
