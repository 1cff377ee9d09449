/*
 * Central static set of pen events for application code; the On methods raise them, each wrapping
 * its arguments in a new event-args object. Every raise copies the event field to a local first,
 * so a handler removed on another thread between the null check and the call does not cause a null
 * reference. Handlers run synchronously on the raising thread, so ButtonSingleClick sends its
 * keystroke only after both button events return.
 */
using System;
using System.Collections.Concurrent;
using Gardenor.Welnovo;
using Gardenor.Welnovo.CommonComponent;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// スキズペンでのイベント通知管理
    /// </summary>
    public static class PenEventNotifyManager
    {
        /// <summary>
        /// スキズペンの状態変更通知
        /// </summary>
        public static event PenConnectionStatusChangedEventHandler PenConnectionStatusChanged = null;
        /// <summary>
        /// ペンボタン通知処理。
        /// </summary>
        public static event PenButtonEventHandler PenButton = null;
        /// <summary>
        /// ペン直立通知処理。
        /// </summary>
        public static event PenUprightEventHandler PenUpright = null;
        /// <summary>
        /// ペン動作操作通知処理。
        /// </summary>
        public static event PenMotionEventHandler PenMotionKey;
        /// <summary>
        /// ペンボタンKeyコード処理。
        /// </summary>
        public static event PenButtonContainKeysEventHandler PenButtonContainKeysEvent = null;
        /// <summary>
        /// ユーザー変更通知処理。
        /// </summary>
        public static event UserIdChangedEvnetHandler UserIdChanged = null;
        /// <summary>
        /// 電池容量変更通知処理。
        /// </summary>
        public static event BatteryChangedEventHandler BatteryChanged = null;

        /// <summary>
        /// スキズペンの状態が発生した時に、イベントを通知して、接続ステータス変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="penInformation"></param>
        public static void OnConnectionStatusChanged(object sender, PenInformation penInformation)
        {
            // With no subscribers nothing happens. The sender is passed through unchanged here,
            // while the other raises pass the pen as sender.
            var connectionStatusChanged = PenConnectionStatusChanged;
            if (connectionStatusChanged != null)
            {
                connectionStatusChanged(sender, new PenConnectionStatusChangedEventArgs(penInformation));
            }
        }
         /// <summary>
        /// スキズペンダイレクトボタンの押下を通知。
        /// </summary>
        /// <param name="welnovoPen">スキズペンの構造</param>
        /// <param name="functionKey">タイプステータス</param>
        public static void OnPenButton(WelnovoPen welnovoPen, FunctionKey functionKey)
        {
            var penButton = PenButton;
            if (penButton != null)
            {
                // When raised from ButtonSingleClick, this FunctionKey is the same object later
                // handed to PenButtonContainKeysEvent handlers.
                penButton(welnovoPen, new PenButtonEventArgs(functionKey));
            }
        }
        /// <summary>
        /// スキズペンからキーボードで操作パラメータを取得する。
        /// </summary>
        /// <param name="welnovoPen">スキズペン構造</param>
        /// <param name="buttonsStatus">スキズペンの条件を設定する</param>
        /// <param name="keys">スキズペンで設定したキー</param>
        public static void OnPenButtonContainKeys(WelnovoPen welnovoPen, FunctionKey buttonsStatus, HIDKeys[] keys)
        {
            var penButtonContainKeysEvent = PenButtonContainKeysEvent;
            if (penButtonContainKeysEvent != null)
            {
                // The keys array reaches handlers as is, so a handler that changes it also changes
                // what ButtonSingleClick checks and sends afterward.
                penButtonContainKeysEvent(welnovoPen, new PenButtonContainKeysEventArgs(buttonsStatus, keys));
            }
        }
        /// <summary>
        /// スキズペン直立通知値
        /// </summary>
        /// <param name="welnovoPen">スキズペン構造</param>
        /// <param name="clickType">パラメータを取得して、Long長押し状態の値やクリックやダブルクリックの値などです</param>
        public static void OnPenUpright(WelnovoPen welnovoPen, KeyOperationTypes clickType)
        {
            var penUpright = PenUpright;
            if (penUpright != null)
            {
                // Upright events carry only the operation type, with the pen as sender.
                penUpright(welnovoPen, new PenUprightEventArgs(clickType));
            }
        }
        /// <summary>
        /// スキズペンからマウス動作のパラメータを取得する
        /// </summary>
        /// <param name="welnovoPen">スキズペン構造</param>
        /// <param name="clickType">パラメータを取得：Long pressを押して、シングルクリックまたはダブルクリック。</param>
        /// <param name="skyMouseTypes">使用のマウスモードか</param>
        public static void OnPenMotion(WelnovoPen welnovoPen, KeyOperationTypes clickType, SkyMouseTypes skyMouseTypes)
        {
            // Writes the operation type to the console on every call, even when no handler is
            // attached.
            Console.WriteLine(clickType);
            var penMotionKey = PenMotionKey;
            if (penMotionKey != null)
            {
                penMotionKey(welnovoPen, new PenMotionEventArgs(clickType, skyMouseTypes));
            }
        }

        /// <summary>
        /// ユーザーファイル変更（ユーザー名)でのイベント通知
        /// </summary>
        /// <param name="welnovoPen">スキズペン構造 </param>
        /// <param name="userId">ユーザーのパラメータを取得する</param>
        public static void OnUserIdChanged(WelnovoPen welnovoPen, String userId)
        {
            UserIdChangedEvnetHandler userIdChanged = UserIdChanged;
            if (userIdChanged != null)
            {
                // No check is made on userId, so null or empty ids reach handlers as given.
                userIdChanged(welnovoPen, new UserIdChangedEvnetArgs(userId));
            }
        }
        /// <summary>
        /// 電池容量変更
        /// </summary>
        /// <param name="welnovoPen">スキズペン構造</param>
        /// <param name="battery">パラメータを取得して、パワーの値は0から100まで</param>
        public static void OnBatteryChanged(WelnovoPen welnovoPen, byte battery)
        {
            BatteryChangedEventHandler batteryChanged = BatteryChanged;
            if (batteryChanged != null)
            {
                // The byte is widened into the int Battery property of the event args, so every
                // value from 0 to 255 passes unchanged.
                batteryChanged(welnovoPen, new BatteryChangedEventArgs(battery));
            }
        }
    }
}
