using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Event scripts built as the editor panel builds them (nodes from NodeFactory, configured with NodeData, put
    /// into UIPanelVCMain's node manager) and run by its debug button: the tree runs on worker threads, and the
    /// panels of "EditScene" answer on the main thread, which the tests drive with Engine.Tick().
    /// </summary>
    public class EventScriptTests : GameTest
    {
        private const string Run = "click CanvasMain/UIPanelVCMain/btn_debug";
        private const string Window = "CanvasOptionEditingWindow/";
        private readonly Host host = new Host();
        private readonly EventUnitNodeManager manager;

        public EventScriptTests()
        {
            Debug.logEnabled = false;
            while (CommandQueue.Instance.HasBundle())
            {
                CommandQueue.Instance.Get();
            }
            SceneTable.Register();
            SceneManager.LoadScene("EditScene");
            Engine.Tick();
            manager = UIPanelVCMain.Instacne.NodeManager;
        }

        public override void Dispose()
        {
            Debug.logEnabled = true;
            base.Dispose();
        }

        private static T Node<T>(EventUnitType type, params string[] metas) where T : IEventUnitNode
        {
            T node = NodeFactory.CreateUnitNode<T>(type);
            if (metas.Length > 0)
            {
                var data = new NodeData();
                for (int i = 0; i < metas.Length; i += 2)
                {
                    data.PutMeta(metas[i], metas[i + 1]);
                }
                node.ConfigNode(data);
            }
            return node;
        }

        private static IEventUnitNode Node(EventUnitType type, params string[] metas) => Node<IEventUnitNode>(type, metas);

        /// <summary>Variable id (op) operand: type 1 a constant, 2 another variable, 3 a random number "min_max".</summary>
        private static IEventUnitNode Operation(int id, VariableOperationType op, int type, string operand)
        {
            string key = type == 1 ? "constVeriable" : type == 2 ? "variableOperationID" : "random";
            return Node(EventUnitType.VariableOperation, "variableID", "" + id, "variableOperation", "" + (int)op, "type", "" + type, key, operand);
        }

        private static void Until(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out waiting for " + what);
                Thread.Sleep(2);
                Engine.Tick();
            }
        }

        private static bool Shown(string panel)
        {
            return HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanel(panel).panelStatus == PanelStatus.Show;
        }

        private static int Variable(int id) => VariableAera.EventVariable.GetValue(id);

        private static bool Switch(int id) => VariableAera.EventSwitch.GetValue(id);

        /// <summary>Lets the worker run on for a while, so that a node that should still wait would have run.</summary>
        private static void Settle()
        {
            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(5);
                Engine.Tick();
            }
        }

        [Fact]
        public void ShowsATextAndWaitsUntilItIsDismissed()
        {
            VariableAera.EventVariable.SetValue(1, 0);
            manager.InsertNode(Node(EventUnitType.ShowContext, "context", "你好"));
            manager.InsertNode(Operation(1, VariableOperationType.SetValue, 1, "5"));
            host.Run(Run);
            Until(() => Shown("UIPanelShowText"), "the text");
            Assert.Equal("你好", Host.FindPath(Window + "UIPanelShowText/text").GetComponent<Text>().text);
            Settle();
            Assert.Equal(0, Variable(1));

            host.Run("click " + Window + "UIPanelShowText/btn_next");
            Until(() => Variable(1) == 5, "the node after the text");
            Assert.False(Shown("UIPanelShowText"));
        }

        [Fact]
        public void OffersTwoOptionsAndFollowsTheChosenBranch()
        {
            VariableAera.EventVariable.SetValue(2, 0);
            var option = Node<OptionNode>(EventUnitType.Option);
            option.ConfigNode("左", "右");
            manager.InsertNode(option);
            option.AddChildNode(0, Operation(2, VariableOperationType.SetValue, 1, "1"));
            option.AddChildNode(1, Node(EventUnitType.ShowContext, "context", "右边"));
            option.AddChildNode(1, Operation(2, VariableOperationType.SetValue, 1, "2"));
            host.Run(Run);
            Until(() => HWindowManager.Instance.GetWindow("CanvasMain").GetChildPanel("UIPanelSelect").panelStatus == PanelStatus.Show, "the options");
            Assert.Equal("右", Host.FindPath("CanvasMain/UIPanelSelect/btn_option2/Text").GetComponent<Text>().text);

            host.Run("click CanvasMain/UIPanelSelect/btn_option2");
            // a text inside the branch holds the script too
            Until(() => Shown("UIPanelShowText"), "the text of the second branch");
            Settle();
            Assert.Equal(0, Variable(2));
            host.Run("click " + Window + "UIPanelShowText/btn_next");
            Until(() => Variable(2) == 2, "the second branch");
        }

        [Fact]
        public void AsksForANumberIntoAVariableAndSurvivesANonNumber()
        {
            VariableAera.EventVariable.SetValue(3, 0);
            manager.InsertNode(Node(EventUnitType.VariableInput, "variableID", "3"));
            manager.InsertNode(Operation(3, VariableOperationType.Addition, 1, "1"));
            host.Run(Run);
            Until(() => Shown("UIPanelVariableInput"), "the input panel");

            host.Run("type " + Window + "UIPanelVariableInput/input abc");
            host.Run("click " + Window + "UIPanelVariableInput/btn_ok");
            Settle();
            Assert.True(Shown("UIPanelVariableInput"));
            Assert.Equal(0, Variable(3));

            host.Run("type " + Window + "UIPanelVariableInput/input 41");
            host.Run("click " + Window + "UIPanelVariableInput/btn_ok");
            // the next node reads the number the player gave
            Until(() => Variable(3) == 42, "the number plus one");
            Assert.False(Shown("UIPanelVariableInput"));
        }

        [Fact]
        public void SetsASwitch()
        {
            VariableAera.EventSwitch.SetValue(4, false);
            manager.InsertNode(Node(EventUnitType.SwitchOperation, "switchInfo", "4_True"));
            host.Run(Run);
            Until(() => Switch(4), "switch 4");
        }

        [Fact]
        public void OperatesOnAVariableByAConstantAnotherVariableOrARandomNumber()
        {
            VariableAera.EventVariable.SetValue(11, 4);
            VariableAera.EventSwitch.SetValue(10, false);
            manager.InsertNode(Operation(10, VariableOperationType.SetValue, 1, "7"));
            manager.InsertNode(Operation(10, VariableOperationType.Addition, 1, "5"));
            manager.InsertNode(Operation(10, VariableOperationType.Substraction, 2, "11"));
            manager.InsertNode(Operation(10, VariableOperationType.Multiplication, 1, "3"));
            manager.InsertNode(Operation(10, VariableOperationType.Division, 2, "11"));
            manager.InsertNode(Operation(10, VariableOperationType.Modulo, 1, "4"));
            manager.InsertNode(Operation(12, VariableOperationType.SetValue, 3, "5_6"));
            manager.InsertNode(Operation(12, VariableOperationType.Addition, 3, "2_3"));
            manager.InsertNode(Node(EventUnitType.SwitchOperation, "switchInfo", "10_True"));
            host.Run(Run);
            Until(() => Switch(10), "the end of the script");
            // ((7 + 5 - 4) * 3 / 4) % 4 = 2; random in [5, 6) plus random in [2, 3) = 7
            Assert.Equal(2, Variable(10));
            Assert.Equal(7, Variable(12));
        }

        [Fact]
        public void BranchesIfElseOnASwitchOrAComparison()
        {
            VariableAera.EventSwitch.SetValue(20, true);
            VariableAera.EventVariable.SetValue(21, 3);
            VariableAera.EventVariable.SetValue(22, 5);
            VariableAera.EventSwitch.SetValue(29, false);
            var onSwitch = Node<ConditionNode>(EventUnitType.Condition, "condidtionType", "0", "switchInfo", "20_True", "isHasElseNode", "1");
            var onVariable = Node<ConditionNode>(EventUnitType.Condition, "condidtionType", "2", "variableID", "21", "compareVariableID", "22", "compareOperation", "Less", "isHasElseNode", "1");
            var onConstant = Node<ConditionNode>(EventUnitType.Condition, "condidtionType", "1", "variableID", "21", "compareVariableValue", "10", "compareOperation", "GreaterOrEqual", "isHasElseNode", "1");
            foreach (var (condition, result) in new[] { (onSwitch, 23), (onVariable, 24), (onConstant, 25) })
            {
                manager.InsertNode(condition);
                manager.InsertNode(condition.nodeData.nodeID, Operation(result, VariableOperationType.SetValue, 1, "1"));
                condition.AddElseNode(Operation(result, VariableOperationType.SetValue, 1, "2"));
                VariableAera.EventVariable.SetValue(result, 0);
            }
            manager.InsertNode(Node(EventUnitType.SwitchOperation, "switchInfo", "29_True"));
            host.Run(Run);
            Until(() => Switch(29), "the end of the script");
            Assert.Equal(1, Variable(23));
            Assert.Equal(1, Variable(24));
            Assert.Equal(2, Variable(25));
        }

        [Fact]
        public void LoopsUntilABreak()
        {
            VariableAera.EventVariable.SetValue(30, 0);
            VariableAera.EventSwitch.SetValue(31, false);
            var cycle = Node<CycleNode>(EventUnitType.Cycle);
            manager.InsertNode(cycle);
            manager.InsertNode(cycle.nodeData.nodeID, Operation(30, VariableOperationType.Addition, 1, "1"));
            var check = Node<ConditionNode>(EventUnitType.Condition, "condidtionType", "1", "variableID", "30", "compareVariableValue", "3", "compareOperation", "Equal");
            manager.InsertNode(cycle.nodeData.nodeID, check);
            manager.InsertNode(check.nodeData.nodeID, Node(EventUnitType.BreakCycle));
            manager.InsertNode(Node(EventUnitType.SwitchOperation, "switchInfo", "31_True"));
            host.Run(Run);
            Until(() => Switch(31), "the node after the loop");
            Assert.Equal(3, Variable(30));
        }

        [Fact]
        public void WaitsNSeconds()
        {
            VariableAera.EventVariable.SetValue(40, 0);
            manager.InsertNode(Node(EventUnitType.Wait, "waittime", "1"));
            manager.InsertNode(Operation(40, VariableOperationType.SetValue, 1, "1"));
            var watch = Stopwatch.StartNew();
            host.Run(Run);
            Until(() => Variable(40) == 1, "the node after the wait");
            Assert.True(watch.ElapsedMilliseconds >= 1000, "ran after " + watch.ElapsedMilliseconds + " ms");
        }

        [Fact]
        public void ASavedTreeLoadsAndRunsAsBefore()
        {
            var saved = new EventUnitNodeManager();
            var option = Node<OptionNode>(EventUnitType.Option);
            option.ConfigNode("是", "否");
            saved.InsertNode(option);
            option.AddChildNode(0, Node(EventUnitType.ShowContext, "context", "选了是"));
            var condition = Node<ConditionNode>(EventUnitType.Condition, "condidtionType", "1", "variableID", "50", "compareVariableValue", "1", "compareOperation", "Equal", "isHasElseNode", "1");
            saved.InsertNode(condition);
            saved.InsertNode(condition.nodeData.nodeID, Operation(51, VariableOperationType.SetValue, 1, "1"));
            condition.AddElseNode(Operation(51, VariableOperationType.SetValue, 2, "52"));
            saved.InsertNode(Node(EventUnitType.Wait, "waittime", "0"));
            saved.InsertNode(Node(EventUnitType.VariableInput, "variableID", "53"));
            var options = new JsonSerializerOptions { IncludeFields = true };
            string json = JsonSerializer.Serialize(saved.GetEventTreeInfo(), options);
            Assert.Equal(json, JsonSerializer.Serialize(saved.GetEventTreeInfo(), options));

            UIPanelVCMain.Instacne.RecoverNodeManager(JsonSerializer.Deserialize<EventTreeInfo>(json, options));
            // saved again, the loaded tree gives the same nodes, ids and data
            Assert.Equal(json, JsonSerializer.Serialize(manager.GetEventTreeInfo(), options));

            VariableAera.EventVariable.SetValue(50, 0);
            VariableAera.EventVariable.SetValue(51, 0);
            VariableAera.EventVariable.SetValue(52, 9);
            VariableAera.EventVariable.SetValue(53, 0);
            host.Run(Run);
            Until(() => HWindowManager.Instance.GetWindow("CanvasMain").GetChildPanel("UIPanelSelect").panelStatus == PanelStatus.Show, "the options");
            host.Run("click CanvasMain/UIPanelSelect/btn_option1");
            Until(() => Shown("UIPanelShowText"), "the text");
            Assert.Equal("选了是", Host.FindPath(Window + "UIPanelShowText/text").GetComponent<Text>().text);
            host.Run("click " + Window + "UIPanelShowText/btn_next");
            Until(() => Shown("UIPanelVariableInput"), "the input panel");
            Assert.Equal(9, Variable(51));
            host.Run("type " + Window + "UIPanelVariableInput/input 6");
            host.Run("click " + Window + "UIPanelVariableInput/btn_ok");
            Until(() => Variable(53) == 6, "the number");
        }

        [Fact]
        public void AScriptIsBuiltFromThePaletteInTheEditor()
        {
            string palette = "drag CanvasMain/UIPanelVCMain/palette/content/";
            host.Run(palette + "ShowContextBlock CanvasMain/UIPanelVCMain/center/RootBlock");
            host.Run(palette + "WaitBlock CanvasMain/UIPanelVCMain/center/RootBlock");
            // dropped on the delete area, a block is gone from the script
            host.Run("drag CanvasMain/UIPanelVCMain/center/WaitBlock CanvasMain/UIPanelVCMain/delete");
            Assert.Null(Host.FindPath("CanvasMain/UIPanelVCMain/center/WaitBlock"));
            host.Run("click CanvasMain/UIPanelVCMain/center/ShowContextBlock");
            host.Run("type " + Window + "UIPanelCommandContent/input 第一句");
            host.Run("click " + Window + "UIPanelCommandContent/btn_submit");
            Assert.Single(manager.GetEventTreeInfo().nodeRelations);

            host.Run(Run);
            Until(() => Shown("UIPanelShowText"), "the text");
            Assert.Equal("第一句", Host.FindPath(Window + "UIPanelShowText/text").GetComponent<Text>().text);
            host.Run("click " + Window + "UIPanelShowText/btn_next");
            Assert.False(Shown("UIPanelShowText"));
        }
    }
}
