/*
 * Declares one Save method that accepts any object.
 */
using System;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 保存
    /// </summary>
    public interface ISave
    {
        void Save(Object obj);
    }
}
