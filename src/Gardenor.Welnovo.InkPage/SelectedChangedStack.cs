/*
 * Holds a single static last-in first-out stack of stroke collections, shared across the program,
 * recording selected strokes after a transform. The collection pushed most recently is the first
 * one returned by Pop, and Count reports how many are stored.
 */
using System.Collections.Generic;
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 用于记录选中对象转换后的状态
    /// </summary>
    public class SelectedChangedStack
    {
        private static readonly Stack<StrokeCollection> commands = new Stack<StrokeCollection>();

        /// <summary>
        /// 获取选中对象转换后的状态的集合
        /// </summary>
        /// <returns>记录选中对象转换后的状态的集合</returns>
        public static int Count
        {
            get
            {
                return commands.Count;
            }
        }

        /// <summary>
        /// 用于记录选中对象转换后的状态
        /// </summary>
        /// <param name="obj">用于记录选中对象转换后的状态的集合</param>
        public static void Push(StrokeCollection obj)
        {
            commands.Push(obj);
        }

        /// <summary>
        /// 获取栈顶对象
        /// </summary>
        /// <returns>Stroke集合，如果为空则返回 null 值</returns>
        public static StrokeCollection Pop()
        {
            // On an empty stack this returns null instead of letting Stack.Pop throw, so callers
            // must check the result for null.
            if (commands.Count <= 0)
            {
                return null;
            }

            return commands.Pop();
        }

        /// <summary>
        /// 清空栈
        /// </summary>
        public static void Clear()
        {
            commands.Clear();
        }

        /// <summary>
        /// 检查选中对象转换后的状态的集合是否含有特定对象
        /// </summary>
        /// <param name="obj">需要检查的对象</param>
        /// <returns>true:含有，false:不含有</returns>
        public static bool Contains(StrokeCollection obj)
        {
            // Contains uses the default equality of StrokeCollection and searches the whole stack,
            // not only the top entry.
            return commands.Contains(obj);
        }
    }
}
