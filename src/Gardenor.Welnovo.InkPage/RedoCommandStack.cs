/*
 * Process-wide stack of undoable commands kept for redo. All members are static, so every caller
 * shares one stack, and Clear empties it for all of them.
 */
using System.Collections.Generic;

namespace Gardenor.Welnovo.InkPage
{
    public sealed class RedoCommandStack
    {
        /// <summary>
        /// 存放Undo的命令，采用Stack
        /// </summary>
        private static readonly Stack<IUndoCommand> commands = new Stack<IUndoCommand>();
        /// <summary>
        /// 栈里的命令个数
        /// </summary>
        public static int Count { get { return commands.Count; } }

        /// <summary>
        /// 向栈里压入一个命令
        /// </summary>
        /// <param name="command"></param>
        public static void Push(IUndoCommand command)
        {
            commands.Push(command);
        }
        /// <summary>
        /// 从栈里取出一个命令
        /// </summary>
        /// <returns></returns>
        public static IUndoCommand Pop()
        {
            // An empty stack returns null instead of throwing, so callers must check the result.
            if (commands.Count > 0)
            {
                return commands.Pop();
            }
            return null;
        }

        public static void Clear()
        {
            commands.Clear();
        }
    }
}
