/*
 * Drives UndoCommand and RedoCommand against the static UndoCommandList, RedoCommandList and
 * UndoObjectStack, using Step commands that log what is done and undone. Because those lists are
 * shared across the process, the constructor empties all three before each test. The tests trace
 * undo order, redo replay, a new action dropping redo, the twenty-entry cap, and when
 * CustomCommand raises CanExecuteChanged.
 */
using System;
using System.Collections.Generic;
using Gardenor.Welnovo.InkPage;
using Xunit;

namespace Gardenor.Tests.InkPage
{
    /// <summary>
    /// The toolbar's Undo and Redo (UndoCommand, RedoCommand) over the process-wide lists that the
    /// ink page's revocable commands fill.
    /// </summary>
    public class UndoRedoTests
    {
        /// <summary>
        /// Behaves towards the lists as the ink page's commands do: Execute registers it on
        /// UndoCommandList (passing isUndo on), Uodo pushes what a redo gets back.
        /// </summary>
        private class Step : IUndoCommand
        {
            private readonly string name;
            private readonly List<string> log;

            public Step(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter) => Execute(parameter, false);

            public void Execute(object paramter, bool isUndo)
            {
                log.Add("do " + paramter);
                UndoCommandList.Add(this, isUndo);
            }

            public void Uodo()
            {
                log.Add("undo " + name);
                UndoObjectStack.Push(name);
            }
        }

        public UndoRedoTests()
        {
            UndoCommandList.Clear();
            RedoCommandList.Clear();
            while (UndoObjectStack.Count > 0)
            {
                UndoObjectStack.Pop();
            }
        }

        [Fact]
        public void UndoTakesNewestFirstAndRedoReplaysWithWhatUndoKept()
        {
            var log = new List<string>();
            new Step("a", log).Execute("a");
            new Step("b", log).Execute("b");

            // The third undo finds the list empty and logs nothing; undo pushes b then a, so a is
            // on top of UndoObjectStack and the first redo replays a with parameter "a", then b,
            // and the third redo logs nothing.
            new UndoCommand().Execute(null);
            new UndoCommand().Execute(null);
            new UndoCommand().Execute(null);
            new RedoCommand().Execute(null);
            new RedoCommand().Execute(null);
            new RedoCommand().Execute(null);

            Assert.Equal(new[] { "do a", "do b", "undo b", "undo a", "do a", "do b" }, log);
            Assert.Equal(2, UndoCommandList.Count);
            Assert.Equal(0, RedoCommandList.Count);
        }

        [Fact]
        public void NewActionDropsRedoAndOnlyTheLastTwentyCanBeUndone()
        {
            var log = new List<string>();
            new Step("a", log).Execute("a");
            new UndoCommand().Execute(null);
            // A new action after an undo leaves nothing to redo, so the redo below adds no entry
            // to the log.
            new Step("b", log).Execute("b");
            new RedoCommand().Execute(null);
            Assert.Equal(new[] { "do a", "undo a", "do b" }, log);

            // With b already registered this makes 21 actions, but the list holds 20: b falls out,
            // the 21st undo finds nothing, and the last undo logged is s0.
            for (int i = 0; i < 20; i++)
            {
                new Step("s" + i, log).Execute("s" + i);
            }
            Assert.Equal(20, UndoCommandList.Count);
            for (int i = 0; i < 21; i++)
            {
                new UndoCommand().Execute(null);
            }
            Assert.Equal("undo s0", log[log.Count - 1]);
            Assert.DoesNotContain("undo b", log);
        }

        /// <summary>
        /// A bound button re-queries CanExecute from its CanExecuteChanged handler, so the event
        /// may come only when the answer changes.
        /// </summary>
        [Fact]
        public void CustomCommandRaisesCanExecuteChangedOnlyWhenTheAnswerChanges()
        {
            bool enabled = true;
            int raised = 0;
            var command = new CustomCommand(parameter => { }, () => enabled);
            command.CanExecuteChanged += (sender, e) =>
            {
                // The handler re-queries as a bound button would; the cap of ten stops endless
                // recursion if each query raised the event again.
                if (++raised < 10)
                {
                    command.CanExecute(null);
                }
            };

            // The first answer raises nothing; the change to false raises once, and the handler's
            // re-query gets false again, so raised stays at 1.
            Assert.True(command.CanExecute(null));
            enabled = false;
            Assert.False(command.CanExecute(null));
            Assert.Equal(1, raised);
        }
    }
}
