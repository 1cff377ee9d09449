/*
 * Moves a pen's UserPreference between the pen's custom-data storage and UserPreferenceDictonary.
 * Get starts a fire-and-forget read that parses a 32-byte or 30-byte reply into a UserPreference
 * and stores it, storing an initialised default when reading or validation fails. Set resolves the
 * pen by address, recomputes the motion checksum and stores the preference locally. It then tries
 * the 28-byte write and falls back to the 32-byte write when that returns false. Conversions
 * between structs and bytes go through Marshal on sequential layouts, so struct field order fixes
 * every byte offset used here.
 */
using Gardenor.Welnovo;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;


namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンのユーザー設定情報を扱うファクトリクラス
    /// </summary>
    static class WelnovoPenUserPreferenceFactory
    {
        /// <summary>
        /// ペンのユーザー設定情報をペンから取得する処理を呼び出す。
        /// 取得完了後は、UserPreferenceDictonaryに保持する。
        /// </summary>
        /// <param name="pen">ペンの情報</param>
        internal static void Get(WelnovoPen pen)
        {
            // Returns before the read finishes, so UserPreferenceDictonary.GetUserPreference can
            // still return null right after this call.
            GetUserPreferenceAsync(pen);
        }

        /// <summary>
        /// 指定したペンにユーザー設定情報を書き込む処理を呼び出す。
        /// </summary>
        /// <param name="bluetoothAddress">ペンのBluetoothアドレス</param>
        /// <param name="userPreference">書き込みを行うユーザー設定情報</param>
        /// <returns>書き込みが正常に終了したかどうか</returns>
        internal static bool Set(ulong bluetoothAddress, UserPreference userPreference)
        {
            // The write runs on a pool thread and is waited for, so a caller's synchronization
            // context cannot block it.
            return Task.Run(() => SetUserPreferenceAsync(bluetoothAddress, userPreference)).Result;
        }

        /// <summary>
        /// 指定したペンから、ペンのユーザー設定情報を取得する。
        /// </summary>
        /// <param name="pen">ペンの情報</param>
        private static async void GetUserPreferenceAsync(WelnovoPen pen)
        {
            UserPreference? preference = null;
            try
            {
                // An exception from the read is swallowed; because the method is async void,
                // nothing would reach Get's caller anyway.
                preference = await GetUserPreferenceFromWelnovoPenAsync(pen);
            }
            catch (Exception)
            {
            }
            var userPreference = new UserPreference();
            if (!preference.HasValue)
            {
                // A read that throws, or an unreadable or invalid reply, stores an initialized
                // default, so every pen read always gets an entry.
                userPreference = userPreference.Initlize();
            }
            else
            {
                userPreference = preference.Value;
            }
            // Insert or overwrite, so a later read replaces whatever Set stored earlier.
            UserPreferenceDictonary.AddUserPreference(pen, userPreference);
        }

        /// <summary>
        /// 指定したペンに、ペンのユーザー設定情報を書き込む。
        /// </summary>
        /// <param name="bluetoothAddress">ペンのbluetoothアドレス</param>
        /// <param name="userPreference">書き込むペンのユーザー設定情報</param>
        /// <returns>書き込みの結果</returns>
        private static async Task<bool> SetUserPreferenceAsync(ulong bluetoothAddress, UserPreference userPreference)
        {
            var pen = WelnovoPenDictonary.GetWelnovoPen(bluetoothAddress);
            // An unknown address returns false with nothing stored and nothing written.
            if (pen == null) return false;

            // The 16-byte motion block is serialised and bytes 2 to 15 are summed, skipping the
            // CheckCode itself. If those bytes sum to 0x1A3, the checksum is 0xA3.
            userPreference.MotionKeySetting.CheckCodeSetting.CheckSum = CalculateCheckSum(StructToBytes(userPreference.MotionKeySetting), 2);
            // Stored before either write, so the local entry holds the new values even when both
            // writes fail.
            UserPreferenceDictonary.AddUserPreference(pen, userPreference);

            // Only a false result triggers the fallback; an exception propagates out of Set
            // through Result, wrapped in an AggregateException.
            var ret = await WriteNewCustomDataAsync(pen, userPreference);
            if (!ret)
            {
                return await WriteCustomDataAsync(pen, userPreference);
            }

            return ret;
        }

        /// <summary>
        /// 指定したペンから、ペンのユーザー設定情報を取得する。
        /// </summary>
        /// <param name="pen">ペンの情報</param>
        /// <returns>ペンのユーザー設定情報</returns>
        private static async Task<UserPreference?> GetUserPreferenceFromWelnovoPenAsync(WelnovoPen pen)
        {
            var userPreference = new UserPreference();
            var preferenceData = await pen.ReadNewCustomDataAsync();
            // Any other reply length yields null, which makes GetUserPreferenceAsync store a
            // default.
            if (preferenceData.Length != 30 && preferenceData.Length != 32) return null;

            // In the 32-byte layout, byte 0 must be zero; it is also read as the single-click
            // Type, which therefore parses as Default. Settings sit at offsets 0, 3, 6 and 9,
            // three bytes each, the motion block sits at 16, and bytes 12 to 15 are not read.
            if (preferenceData.Length == 32)
            {
                if (preferenceData[0] != 0x00) return null;

                userPreference.ShortcutKeySingleClick = (ShortcutButtonSetting)BytesToStruct(preferenceData, 0, typeof(ShortcutButtonSetting));
                userPreference.ShortcutKeyDoubleClick = (ShortcutButtonSetting)BytesToStruct(preferenceData, 3, typeof(ShortcutButtonSetting));
                userPreference.PageDownKeySetting = (PageButtonSetting)BytesToStruct(preferenceData, 6, typeof(PageButtonSetting));
                userPreference.PageUpKeySetting = (PageButtonSetting)BytesToStruct(preferenceData, 9, typeof(PageButtonSetting));
                userPreference.MotionKeySetting = (MouseButtonSetting)BytesToStruct(preferenceData, 16, typeof(MouseButtonSetting));
            }
            else
            {
                // In the 30-byte layout, the motion block starts at offset 14. Byte 14 is its
                // CheckCode prefix, which must equal this fixed value, and byte 15 is its stored
                // checksum.
                if (preferenceData[14] != 0x3A) return null;
                var motionData = new byte[WelnovoPenInformation.MotionCustomDataLength];
                Array.Copy(preferenceData, 14, motionData, 0, motionData.Length);

                // The checksum is recomputed over the copied block from index 2 on, the same way
                // Set computes it, and the reply is rejected on mismatch.
                if (preferenceData[15] != CalculateCheckSum(motionData, 2)) return null;

                // The whole preference is unmarshalled starting at offset 2; the first two bytes
                // are skipped.
                userPreference = (UserPreference)BytesToStruct(preferenceData, 2, typeof(UserPreference));
            }

            return userPreference;
        }

        /// <summary>
        /// 指定したペンにユーザー設定情報を書き込む。
        /// </summary>
        /// <param name="pen">ペンの情報</param>
        /// <param name="userPreference">書き込むユーザー設定情報</param>
        /// <returns>書き込みの結果</returns>
        private static async Task<bool> WriteCustomDataAsync(WelnovoPen pen, UserPreference userPreference)
        {
            // Mirrors the 32-byte read layout: single click at 0, double click at 3, page down at
            // 6, page up at 9 and motion at 16, with bytes 12 to 15 left zero.
            var buttonBytes = new byte[32];
            var shortcutSingleBytes = StructToBytes(userPreference.ShortcutKeySingleClick);
            var shortcutDoubleBytes = StructToBytes(userPreference.ShortcutKeyDoubleClick);
            Array.Copy(shortcutSingleBytes, buttonBytes, shortcutSingleBytes.Length);
            Array.Copy(shortcutDoubleBytes, 0, buttonBytes, shortcutSingleBytes.Length, shortcutDoubleBytes.Length);

            var pageDownBytes = StructToBytes(userPreference.PageDownKeySetting);
            var pageUpBytes = StructToBytes(userPreference.PageUpKeySetting);
            Array.Copy(pageDownBytes, 0, buttonBytes, 6, pageDownBytes.Length);
            Array.Copy(pageUpBytes, 0, buttonBytes, 6 + pageDownBytes.Length, pageUpBytes.Length);

            var motionBytes = StructToBytes(userPreference.MotionKeySetting);
            Array.Copy(motionBytes, 0, buttonBytes, 16, motionBytes.Length);

            return await pen.WriteCustomDataAsync(buttonBytes);
        }

        /// <summary>
        /// 指定したペンにユーザー設定情報を書き込む。
        /// </summary>
        /// <param name="pen">ペンの情報</param>
        /// <param name="userPreference">書き込むユーザー設定情報</param>
        /// <returns>書き込みの結果</returns>
        private static async Task<bool> WriteNewCustomDataAsync(WelnovoPen pen, UserPreference userPreference)
        {
            var buttonBytes = new byte[28]; // フォーマット情報バイト(2byte)+CheckCode(2byte)+BleDatas(24byte)
            var buttonDatas = StructToBytes(userPreference);
            // The marshalled UserPreference is copied from offset 0; Array.Copy throws if it is
            // longer than the 28-byte buffer, and shorter data leaves the tail zero.
            Array.Copy(buttonDatas, 0, buttonBytes, 0, buttonDatas.Length);

            return await pen.WriteNewCustomDataAsync(buttonBytes);
        }

        /// <summary>
        /// バイト配列データから、指定した型の構造体に書き込む。
        /// </summary>
        /// <param name="bytes">対象のバイト配列</param>
        /// <param name="index">バイト配列の先頭位置</param>
        /// <param name="type">構造体の型</param>
        /// <returns>構造体</returns>
        private static object BytesToStruct(byte[] bytes, int index, Type type)
        {
            var ret = new object();
            var size = Marshal.SizeOf(type);
            if (size > bytes.Length) return null;

            // The unmanaged buffer is freed in the finally block even when the copy or the
            // conversion throws.
            var structPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, index, structPtr, size);
                ret = Marshal.PtrToStructure(structPtr, type);
            }
            catch (Exception e) { throw e; }
            finally
            {
                Marshal.FreeHGlobal(structPtr);
            }

            return ret;
        }

        /// <summary>
        /// 指定した構造体データをバイト配列に書き込む。
        /// </summary>
        /// <param name="structObj">対象の構造体</param>
        /// <returns>書き込んだバイト配列</returns>
        private static byte[] StructToBytes(object structObj)
        {
            // This is the marshalled size, not the managed size: for example 3 for a button
            // setting and 16 for MouseButtonSetting.
            int size = Marshal.SizeOf(structObj);
            byte[] bytes = new byte[size];

            IntPtr structPtr = Marshal.AllocHGlobal(size);
            // The ByValArray fields are copied inline into the buffer here, which is why each data
            // array contributes exactly two bytes.
            Marshal.StructureToPtr(structObj, structPtr, false);
            Marshal.Copy(structPtr, bytes, 0, size);
            Marshal.FreeHGlobal(structPtr);

            return bytes;
        }

        /// <summary>
        /// チェックサムを計算する。
        /// </summary>
        /// <param name="buffer">対象のバイト配列</param>
        /// <param name="startIndex">計算を開始するインデックス</param>
        /// <returns>チェックサムの計算結果</returns>
        private static byte CalculateCheckSum(byte[] buffer, int startIndex)
        {
            var total = 0;

            // Plain additive sum from startIndex to the end; a startIndex at or past the length
            // gives 0.
            for (var i = startIndex; i < buffer.Length; i++)
                total += buffer[i];
            // Keeps only the low byte, so a total of 0x2F4 returns 0xF4.
            return (byte)(total & 0xff);
        }
    }
}
