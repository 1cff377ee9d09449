/*
 * Keeps one process-wide stack of undoable commands shared by every caller. Push with isUndo false
 * records a new action and empties RedoCommandStack, so earlier redo steps can no longer be
 * replayed after new work; isUndo true leaves the redo stack intact. Pop returns null instead of
 * throwing when the stack is empty, so callers must check for null.
 */
using System.Collections.Generic;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 撤销命令栈类
    /// </summary>
    public sealed class UndoCommandStack
    {

        /// <summary>
        /// 操作命令栈
        /// </summary>
        private static readonly Stack<IUndoCommand> commands = new Stack<IUndoCommand>();

        /// <summary>
        /// 操作命令栈数量
        /// </summary>
        public static int Count
        {
            get
            {
                return commands.Count;
            }
        }

        /// <summary>
        /// 压入命令栈
        /// </summary>
        /// <param name="command">命令</param>
        public static void Push(IUndoCommand command, bool isUndo = false)
        {
            commands.Push(command);

            if (!isUndo) 
            {
                RedoCommandStack.Clear();
            }
        }

        /// <summary>
        /// 弹出命令栈
        /// </summary>
        /// <returns>命令</returns>
        public static IUndoCommand Pop()
        {
            if (commands.Count > 0)
            {
                return commands.Pop();
            }
            return null;
        }

        /// <summary>
        /// 清空命令栈
        /// </summary>
        public static void Clear()
        {
            commands.Clear();
        }
    }
}
