using System;
using System.Collections;
using System.Windows.Forms;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Converts between the two key enums by member name, not by numeric value.
    /// </summary>
    public class KeysAdapter
    {
        public static HIDKeys WindowsKeysToHidKeys(Keys key)
        {
            return (HIDKeys)KeysParse(typeof(HIDKeys), key);
        }
        public static Keys HIDKeysToWindowsKeys(HIDKeys key)
        {
            return (Keys)KeysParse(typeof(Keys), key);
        }
        /// <summary>
        /// targetType is the enum being converted into; the table maps each of its member names to
        /// its value.
        /// </summary>
        private static object KeysParse(Type targetType, object sourceValue)
        {
            Array enums = Enum.GetValues(targetType);
            Hashtable dic = new Hashtable();
            foreach (var item in enums)
            {
                string targetKeyName = Enum.GetName(targetType, item);
                // Enum members that share a value also share one name from GetName; this check
                // keeps a repeated name from throwing.
                if (!dic.ContainsKey(targetKeyName))
                {
                    dic.Add(targetKeyName, item);
                }
            }
            // Returns null when the target enum has no member with that name, including combined
            // flag values such as "A, Shift". The unboxing cast in the callers then throws.
            return dic[sourceValue.ToString()];
        }
    }
}
