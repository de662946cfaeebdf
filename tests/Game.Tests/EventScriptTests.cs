using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Event scripts built in the editor panel of "EditScene" as the player builds them: blocks dragged from the palette
    /// into the script, set up by clicking them and typing into the panel that opens, run by the run button. The script
    /// runs on worker threads, and the panels answer on the main thread, which the tests drive with Engine.Tick().
    /// </summary>
    public class EventScriptTests : EditorTest
    {
        private const string Editor = "CanvasMain/UIPanelVCMain/";
        private const string Window = "CanvasOptionEditingWindow/";
        private const string Run = "click " + Editor + "btn_debug";
        private readonly Host host = new Host();

        /// <summary>
        /// Commands left in the shared queue are drained before the editor opens, so none from an
        /// earlier run reaches this script.
        /// </summary>
        public EventScriptTests()
        {
            Debug.logEnabled = false;
            while (CommandQueue.Instance.HasBundle())
            {
                CommandQueue.Instance.Get();
            }
            OpenEditor();
        }

        public override void Dispose()
        {
            // Logging is a static switch turned off in the constructor, so it is turned back on
            // for the tests that follow.
            Debug.logEnabled = true;
            base.Dispose();
        }

        /// <summary>Host commands, which must not fail; nothing may have thrown.</summary>
        private void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                // A reply that starts with, or contains, one of these failure phrases fails the
                // test.
                Assert.DoesNotMatch("^(no |usage|bad command|unknown|nothing at)|not on screen|does not take", host.Run(line));
            }
            NoExceptions();
        }

        /// <summary>A block dragged from the palette onto a place in the script (a path under its centre).</summary>
        private void Drop(string block, string onto)
        {
            Do("drag " + Editor + "palette/content/" + block + " " + Editor + "center/" + onto);
        }

        /// <summary>A block dragged from the palette onto the start of the script, then set up.</summary>
        private void Add(string block, params string[] values)
        {
            // Each block goes onto the start of the script, so blocks added one after another run
            // in the reverse order of the calls.
            Drop(block, "RootBlock");
            SetUp(block, values);
        }

        /// <summary>A block of the script clicked and set up in the panel that opens: the text block's text, or the other
        /// blocks' values by their keys (key, value, ...); then submitted.</summary>
        private void SetUp(string block, params string[] values)
        {
            Do("click " + Editor + "center/" + block);
            // One value is the text of a text block and goes to the content panel. More values are
            // key and value pairs for the block data panel.
            string panel = Window + (values.Length == 1 ? "UIPanelCommandContent/" : "UIPanelBlockData/");
            for (int i = 0; i < values.Length; i += 2)
            {
                // With one value the loop runs once and types it into input. With pairs, values[i]
                // names the field: ("switchInfo", "4_True") types 4_True into
                // UIPanelBlockData/switchInfo.
                Do("type " + panel + (values.Length == 1 ? "input " : values[i] + " ") + values[values.Length == 1 ? 0 : i + 1]);
            }
            Do("click " + panel + "btn_submit");
        }

        private static void Until(Func<bool> condition, string what)
        {
            // The condition is checked before each tick. The engine is ticked about every 2 ms so
            // that the panels answer, and the wait gives up after 5 s of real time.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out waiting for " + what);
                Thread.Sleep(2);
                Engine.Tick();
            }
        }

        private static bool Shown(string text)
        {
            // True only while the text panel is showing this exact text, not an earlier one.
            return HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanel("UIPanelShowText").panelStatus == PanelStatus.Show
                && Host.FindPath(Window + "UIPanelShowText/text").GetComponent<Text>().text == text;
        }

        /// <summary>Waits for the script to show a text, then dismisses it.</summary>
        private void Read(string text)
        {
            Until(() => Shown(text), "the text " + text);
            Do("click " + Window + "UIPanelShowText/btn_next");
        }

        private static int Variable(int id) => VariableAera.EventVariable.GetValue(id);

        private static bool Switch(int id) => VariableAera.EventSwitch.GetValue(id);

        /// <summary>Lets the worker run on for a while, so that a block that should still wait would have run.</summary>
        private static void RunOn()
        {
            // Ten ticks 5 ms apart, so at least 50 ms. A block that would run later than this is
            // not caught.
            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(5);
                Engine.Tick();
            }
        }

        [Fact]
        public void ATextIsShownUntilItIsDismissed()
        {
            // Reset first, so that finding it on later shows that this run turned it on.
            VariableAera.EventSwitch.SetValue(4, false);
            Add("SwitchBlock", "switchInfo", "4_True");
            Add("ShowContextBlock", "第一句");
            Drop("WaitBlock", "RootBlock");
            // dropped on a block of the palette, a block is gone, and no copy of it is left
            int blocks = UnityEngine.Object.FindObjectsOfType<GraphBlock>().Length;
            Do("drag " + Editor + "palette/content/ShowContextBlock " + Editor + "palette/content/WaitBlock",
                "drag " + Editor + "palette/content/ShowContextBlock " + Editor + "palette/content/CycleBlock",
                "drag " + Editor + "palette/content/ShowContextBlock " + Editor + "palette/content/SelectorBlock/top");
            Assert.Equal(blocks, UnityEngine.Object.FindObjectsOfType<GraphBlock>().Length);
            // dropped on the delete area, a block is gone from the script
            Do("drag " + Editor + "center/WaitBlock " + Editor + "delete");
            Assert.Null(Host.FindPath(Editor + "center/WaitBlock"));
            Assert.Equal(2, UIPanelVCMain.Instacne.NodeManager.GetEventTreeInfo().nodeRelations.Count);

            Do(Run);
            Until(() => Shown("第一句"), "the text");
            // The worker is given time to run on. The switch still being off shows that the text
            // holds the script, not that the script was slow.
            RunOn();
            Assert.False(Switch(4));
            Do("click " + Window + "UIPanelShowText/btn_next");
            Until(() => Switch(4), "the block after the text");
        }

        [Fact]
        public void ASwitchSetIsTestedByAConditionWithAnElseBranch()
        {
            Drop("ConditionBlock", "RootBlock");
            Drop("ShowContextBlock", "ConditionBlock");
            SetUp("ConditionBlock/ShowContextBlock", "开着");
            // the lower part of the block: the else branch
            Drop("ShowContextBlock", "ConditionBlock/else");
            SetUp("ConditionBlock/ShowContextBlock#2", "关着");
            // Type 0 with switchInfo tests switch 20. The switch block added after it runs before
            // it and sets the switch.
            SetUp("ConditionBlock", "condidtionType", "0", "switchInfo", "20_True", "isHasElseNode", "1");
            Add("SwitchBlock", "switchInfo", "20_True");
            Do(Run);
            Read("开着");
            RunOn();
            Assert.False(Shown("关着"));

            // Now the switch block sets switch 20 off, so the same condition takes the else
            // branch.
            SetUp("SwitchBlock", "switchInfo", "20_False");
            Do(Run);
            Read("关着");
        }

        [Fact]
        public void ANumberTypedIntoAVariableIsChangedAndTested()
        {
            // (41 + 1) / a random number in [2, 3) = 21, compared with variable 32 set to 21; on the way, 42 modulo variable 34,
            // still 0, leaves it as it is
            Add("ConditionBlock", "condidtionType", "2", "variableID", "30", "compareOperation", "Equal", "compareVariableID", "32", "isHasElseNode", "1");
            Drop("ShowContextBlock", "ConditionBlock");
            SetUp("ConditionBlock/ShowContextBlock", "二十一");
            Drop("ShowContextBlock", "ConditionBlock/else");
            SetUp("ConditionBlock/ShowContextBlock#2", "不是二十一");
            // The input block, added last, runs first. Then these variable blocks run from the
            // bottom up, then the condition.
            Add("VariableBlock", "type", "1", "variableID", "32", "variableOperation", "0", "constVeriable", "21");
            Add("VariableBlock", "type", "2", "variableID", "30", "variableOperation", "4", "variableOperationID", "31");
            Add("VariableBlock", "type", "2", "variableID", "30", "variableOperation", "5", "variableOperationID", "34");
            Add("VariableBlock", "type", "3", "variableID", "31", "variableOperation", "0", "random", "2_3");
            Add("VariableBlock", "type", "1", "variableID", "30", "variableOperation", "1", "constVeriable", "1");
            // A path without an index finds the first block of that name: the +1 block, added last
            // among them.
            Assert.Equal("将变量30,Addition,常量1", Host.FindPath(Editor + "center/VariableBlock/text").GetComponent<Text>().text);
            Add("VariableInputBlock", "variableID", "30");
            Func<bool> asked = () => HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanel("UIPanelVariableInput").panelStatus == PanelStatus.Show;
            // closed with nothing typed, the input is 0: (0 + 1) / 2 = 0
            Do(Run);
            Until(asked, "the input panel");
            Do("click " + Window + "UIPanelVariableInput/btn_ok");
            Read("不是二十一");
            Assert.Equal(0, Variable(30));
            Do(Run);
            Until(asked, "the input panel");
            Do("type " + Window + "UIPanelVariableInput/input 41", "click " + Window + "UIPanelVariableInput/btn_ok");
            Read("二十一");
            Assert.Equal(21, Variable(30));
        }

        [Fact]
        public void TwoOptionsAreShownAndOnlyTheChosenBranchRuns()
        {
            Add("SelectorBlock", "option1", "左", "option2", "右");
            Drop("ShowContextBlock", "SelectorBlock/top");
            SetUp("SelectorBlock/ShowContextBlock", "左边");
            Drop("ShowContextBlock", "SelectorBlock/bottom");
            SetUp("SelectorBlock/ShowContextBlock#2", "右边");
            // Option 2 is chosen first, then option 1, so each branch is shown to run without the
            // other.
            foreach (var (button, text, other) in new[] { ("btn_option2", "右边", "左边"), ("btn_option1", "左边", "右边") })
            {
                Do(Run);
                Until(() => HWindowManager.Instance.GetWindow("CanvasMain").GetChildPanel("UIPanelSelect").panelStatus == PanelStatus.Show, "the options");
                Assert.Equal("左", Host.FindPath("CanvasMain/UIPanelSelect/btn_option1/Text").GetComponent<Text>().text);
                Assert.Equal("右", Host.FindPath("CanvasMain/UIPanelSelect/btn_option2/Text").GetComponent<Text>().text);
                Do("click CanvasMain/UIPanelSelect/" + button);
                Read(text);
                RunOn();
                Assert.False(Shown(other));
            }
        }

        [Fact]
        public void ALoopEndedByItsBreakGoesOnWithTheBlocksAfterIt()
        {
            // Variable 40 and switch 41 are shared between tests, so they are reset before the
            // run.
            VariableAera.EventVariable.SetValue(40, 0);
            VariableAera.EventSwitch.SetValue(41, false);
            Add("SwitchBlock", "switchInfo", "41_True");
            Add("ShowContextBlock", "循环之后");
            Drop("CycleBlock", "RootBlock");
            Drop("VariableBlock", "CycleBlock");
            SetUp("CycleBlock/VariableBlock", "type", "1", "variableID", "40", "variableOperation", "1", "constVeriable", "1");
            Drop("ConditionBlock", "CycleBlock");
            // Type 1 compares variable 40 with the constant 3, so the break runs in the third
            // round, once the count reaches 3.
            SetUp("CycleBlock/ConditionBlock", "condidtionType", "1", "variableID", "40", "compareOperation", "Equal", "compareVariableValue", "3");
            Drop("BreaKCycleBlock", "CycleBlock/ConditionBlock");
            // dropped on the loop's first block, a text goes between it and the condition: it is shown in each of the three
            // rounds, the last one too, before the break
            Drop("ShowContextBlock", "CycleBlock/VariableBlock");
            SetUp("CycleBlock/ShowContextBlock", "循环中");
            Do(Run);
            for (int round = 0; round < 3; round++)
            {
                Read("循环中");
            }
            Until(() => Shown("循环之后"), "the text after the loop");
            // The value is 3, not 4: the loop stopped at its break and did not start a fourth
            // round.
            Assert.Equal(3, Variable(40));
            // the script waits on the text
            RunOn();
            Assert.False(Switch(41));
            Do("click " + Window + "UIPanelShowText/btn_next");
            Until(() => Switch(41), "the block after the text");
        }

        [Fact]
        public void AWaitHoldsTheScriptForItsSeconds()
        {
            Add("ShowContextBlock", "一秒之后");
            Add("WaitBlock", "waittime", "1");
            Add("ShowContextBlock", "等一秒");
            Do(Run);
            Until(() => Shown("等一秒"), "the first text");
            // Started once the first text shows. The wait begins only when that text is dismissed,
            // later, so at least 1000 ms must pass.
            var watch = Stopwatch.StartNew();
            Read("等一秒");
            Until(() => Shown("一秒之后"), "the text after the wait");
            Assert.True(watch.ElapsedMilliseconds >= 1000, "shown after " + watch.ElapsedMilliseconds + " ms");
        }
    }
}
