using System.Collections.Generic;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 撤销对象栈
    /// </summary>
    public sealed class UndoObjectStack
    {
        /// <summary>
        /// 操作对象栈
        /// </summary>
        private static readonly Stack<object> commands = new Stack<object>();

        /// <summary>
        /// 操作对象栈数量
        /// </summary>
        public static int Count
        {
            get => commands.Count; 
        }

        /// <summary>
        /// 压入对象
        /// </summary>
        /// <param name="obj">对象</param>
        public static void Push(object obj)
        {
            commands.Push(obj);
        }

        /// <summary>
        /// 弹出对象
        /// </summary>
        /// <returns></returns>
        public static object Pop()
        {
            if (commands.Count > 0)
            {
                return commands.Pop();
            }
            return null;
        }

    }
}
