/*
 * Tests of the window and panel framework and of UI widgets, run on a test window built from the
 * "Test/Canvas_Test" prefab beside the "Start" scene. ShownPanels lists the panels whose status is
 * Show and whose CanvasGroup is fully opaque, so a panel fails the check if either is missing. The
 * panel test follows one window through default, SingleBack and SingleTop panels in turn, so each
 * step depends on the stack the step before left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The panel framework and the UI widgets, through a window built from a prefab description.</summary>
    public class UiFrameworkTests : GameTest
    {
        /// <summary>
        /// Sends commands such as "type" as the host does.
        /// </summary>
        private readonly Host host = new Host();

        /// <summary>The "Start" scene as the host builds it (it holds Canvas_Tip), then a test window beside it.</summary>
        private static HWindowBase StartWithTestWindow()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Prefabs.CreateSceneObject("Test/Canvas_Test");
            // A frame runs before the lookup so the created window has started.
            Engine.Tick();
            return HWindowManager.Instance.GetWindow("Canvas_Test");
        }

        private static T Part<T>(HWindowBase window, string path)
        {
            return window.transform.Find(path).GetComponent<T>();
        }

        private static string ShownPanels(HWindowBase window)
        {
            string[] names = { "Panel_Base", "Panel_A", "Panel_B", "Panel_Top", "Panel_Back" };
            // A panel counts as shown only when both its status and its alpha say so.
            return string.Join(",", names.Where(n => window.GetChildPanel(n).panelStatus == PanelStatus.Show && Part<CanvasGroup>(window, n).alpha == 1f));
        }

        [Fact]
        public void ChildPanelsFollowEachBackStackRuleAndGoBack()
        {
            HWindowBase window = StartWithTestWindow();
            Assert.Equal("Panel_Base", ShownPanels(window));
            // Nothing opened yet, so the stack is empty; Panel_Base is shown without being on it.
            Assert.Null(window.PeekPanel());

            // Default: stacked over each other, closed from anywhere in the stack
            window.OpenPanel("Panel_A");
            window.OpenPanel("Panel_B");
            Assert.Equal("Panel_Base,Panel_A,Panel_B", ShownPanels(window));
            // Closing Panel_A from under Panel_B leaves B on top; reopening A puts it on top
            // again, two active children.
            window.ClosePanel("Panel_A");
            Assert.Same(window.GetChildPanel("Panel_B"), window.PeekPanel());
            window.OpenPanel("Panel_A");
            Assert.Equal(2, window.GetActiveChildCount());

            // SingleBack: hides the others and brings them back when it goes
            window.OpenPanel("Panel_Back");
            Assert.Equal("Panel_Base,Panel_Back", ShownPanels(window));
            // Panel_A and Panel_B still exist while hidden, so with Panel_Back they count three.
            Assert.Equal(3, window.GetExistChildCount());
            // Escaping Panel_Back shows A and B again, with A on top since it was opened last.
            window.PeekPanel().Escape();
            Assert.Equal("Panel_Base,Panel_A,Panel_B", ShownPanels(window));
            Assert.Same(window.GetChildPanel("Panel_A"), window.PeekPanel());

            // SingleTop: shuts the others for good
            window.OpenPanel("Panel_Top");
            Assert.Equal("Panel_Base,Panel_Top", ShownPanels(window));
            window.PeekPanel().Escape();
            Assert.Equal("Panel_Base", ShownPanels(window));
            // After the SingleTop panel goes, no child panel remains, not even the ones it hid.
            Assert.Equal(0, window.GetExistChildCount());
        }

        [Fact]
        public void TypingPastTheCharacterLimitStopsAndTheCounterFollows()
        {
            StartWithTestWindow();
            host.Run("type Canvas_Test/name 关卡名字太长了");
            List<string> screen = Host.ScreenLines();
            // Seven characters were typed but the field keeps five, and the counter shows the five
            // kept.
            Assert.Contains("  name: [关卡名字太]", screen);
            Assert.Contains("  count: 5", screen);
        }

        [Fact]
        public void SwitchScrollbarSnapsToItsPositions()
        {
            HWindowBase window = StartWithTestWindow();
            HScrollBar bar = Part<HScrollBar>(window, "switch");
            var statuses = new List<int>();
            bar.SetSelectChangeListener(statuses.Add);

            // 0.8 snaps up to 1 and 0.3 down to 0, each snap reported to the listener; setting
            // status 1 reports once more, giving 1, 0, 1.
            bar.value = 0.8f;
            Assert.Equal(1f, bar.value);
            bar.value = 0.3f;
            Assert.Equal(0f, bar.value);
            bar.SetSelectStatus(1);
            Assert.Equal(new[] { 1, 0, 1 }, statuses);
            Assert.Equal(1, bar.GetSelectStatus());
        }
    }
}
