/*
 * Static map from a pen's Bluetooth address to its bound user ID string, guarded by one lock. Add
 * inserts or replaces an entry, Remove and Clear delete entries, and IsExist and GetUserID query.
 * Each call is atomic on its own, but an IsExist followed by a separate GetUserID can see a change
 * made in between. Keys hands out a snapshot rather than the live collection.
 */
using System.Collections.Generic;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンのユーザーID情報を管理するクラス
    /// </summary>
    public class WelnovoPenBoundDictonary
    {
        /// <summary>
        /// One user ID per address; null is accepted as a value, so a null from GetUserID can mean
        /// either a missing entry or a stored null.
        /// </summary>
        private static readonly Dictionary<ulong, string> boundPenDictionary = new Dictionary<ulong, string>();
        private static readonly object lockObject = new object();

        /// <summary>
        /// 登録されているペンのBluetoothアドレス一覧
        /// </summary>
        public static Dictionary<ulong, string>.KeyCollection Keys
        {
            // Keys of a copy taken under the lock, so enumerating them cannot race with Add and
            // Remove.
            get { lock (lockObject) { return new Dictionary<ulong, string>(boundPenDictionary).Keys; } }
        }

        /// <summary>
        /// ユーザーID情報を追加する。
        /// </summary>
        /// <param name="penAddress">対象のペンのBluetoothアドレス</param>
        /// <param name="userID">設定するユーザーID</param>
        public static void Add(ulong penAddress, string userID)
        {
            lock (lockObject)
            {
                // An existing address keeps its entry but gets the new ID.
                if (!boundPenDictionary.ContainsKey(penAddress))
                    boundPenDictionary.Add(penAddress, userID);
                else
                    boundPenDictionary[penAddress] = userID;
            }
        }

        /// <summary>
        /// 指定したペンのユーザーID情報を削除する。
        /// </summary>
        /// <param name="penAddress">対象のペンのBluetoothアドレス</param>
        public static void Remove(ulong penAddress)
        {
            lock (lockObject)
            {
                // Removing an unknown address is a no-op.
                if (boundPenDictionary.ContainsKey(penAddress))
                    boundPenDictionary.Remove(penAddress);
            }
        }

        /// <summary>
        /// ユーザーID情報を全て削除する。
        /// </summary>
        public static void Clear()
        {
            lock (lockObject)
            {
                if (boundPenDictionary.Count < 0) return;
                // The keys are copied into a list first, so the loop never enumerates the
                // dictionary it is removing from.
                foreach (var p in new List<ulong>(boundPenDictionary.Keys))
                    boundPenDictionary.Remove(p);
            }
        }

        /// <summary>
        /// 指定したペンのユーザーID情報が存在するかを判定する。
        /// </summary>
        /// <param name="penAddress">対象のペンのBluetoothアドレス</param>
        /// <returns>判定結果、存在すればTrue 存在しなければFalseを返す。</returns>
        public static bool IsExist(ulong penAddress)
        {
            lock (lockObject)
            {
                if (boundPenDictionary.Count < 0) return false;

                // Checks only the address, not the ID, so an address stored with a null ID still
                // counts as existing.
                if (!boundPenDictionary.ContainsKey(penAddress))
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// 指定したペンのユーザーID情報を取得する。
        /// </summary>
        /// <param name="penAddress">対象のペンのBluetoothアドレス</param>
        /// <returns>指定したペンに関連付けられたユーザーID、存在しない場合はnullを返す。</returns>
        public static string GetUserID(ulong penAddress)
        {
            lock (lockObject)
            {
                if (boundPenDictionary.Count < 0) return null;

                // An unknown address gives null instead of the KeyNotFoundException the indexer
                // would throw.
                if (!boundPenDictionary.ContainsKey(penAddress)) return null;

                return boundPenDictionary[penAddress];
            }
        }
    }    // class_end
}
