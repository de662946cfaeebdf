/*
 * Tests scene items by placing them from the palette with tag and value parameters, playing the
 * level and reading the outcome from object positions, active flags, layers, colliders, animator
 * states and stored metadata. The Host field runs text commands such as tap, click, swipe and
 * type; SetParameters and Delete use it to work an item's bars the way a user would. Play sets a
 * birth point at cell 0 and an end point at cell 17 and presses start without waiting, so each
 * test waits for the play itself. Item transforms are taken before play, so the same objects can
 * be followed while they move.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The scene items, placed from the editor's palette on the grid and played with the start button.</summary>
    public class SceneItemTests : EditorTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own host.
        /// </summary>
        private readonly Host host = new Host();

        private static Transform Box(int x, int y)
        {
            // GetSceneItemOne can give null for an empty cell, and then this throws.
            return EditMesh.Instance.GetSceneItemOne(new Vector2(x, y)).transform;
        }

        /// <summary>The start and end points, then the start button.</summary>
        private void Play()
        {
            Place("1024", 0, 0);
            Place("1025", 17, 0);
            host.Run("click Canvas_EditMain/typeBar/btn_start");
        }

        private static bool Opened(SceneItemBase door)
        {
            // Only layer 0's current state is checked, and which open state counts depends on
            // whether the door is an iron door.
            return door.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(door is SceneItemIronDoor ? "ironDoorOpen" : "shimenOpen");
        }

        [Fact]
        public void PedalsAndLeversOpenDoorsAndReceiversFollowTheirRule()
        {
            OpenEditor();
            // A box dropped at 2,2 and one at 5,3 fall onto the items the two doors placed at
            // cells 2 and 5, which the type checks below identify.
            SceneItemBase gate = Place("1010", 3, 0), leverGate = Place("1120", 6, 0);
            Place("1013", 2, 2);
            Place("1013", 5, 3);
            // Two pads share trigger id 1. The box at 8,1 presses the first one at once, while the
            // box at 9,9 needs about two seconds to fall onto the second.
            Place("1201", 8, 0, "select_triggerid", "1");
            Place("1201", 9, 0, "select_triggerid", "1");
            Place("1013", 8, 1);
            Place("1013", 9, 9);
            // Six receivers listen to id 1 with rules 0 to 5, at cells 11 to 16, in the order the
            // comment below gives.
            SceneItemBase[] doors = Enumerable.Range(0, 6).Select(rule => Place("1203", 11 + rule, 0, "select_receiveid", "1", "choice_receivestatus", rule + "")).ToArray();
            Assert.IsType<SwitchItem>(EditMesh.Instance.GetSceneItemOne(new Vector2(2, 0)));
            Assert.IsType<SwitchOneItem>(EditMesh.Instance.GetSceneItemOne(new Vector2(5, 0)));
            Play();
            Engine.Wait(0.6f);
            Assert.True(Opened(gate) && Opened(leverGate));
            // one pad of two pressed: all, any, single, single inactive, all inactive, any inactive
            Assert.Equal(new[] { false, true, true, true, false, true }, doors.Select(Opened));
            Engine.Wait(2f);
            // With both pads pressed, only the first two open and the other four shut.
            Assert.Equal(new[] { true, true, false, false, false, false }, doors.Select(Opened));
        }

        [Fact]
        public void TheLeverDoorAndTheStoneDoorLetThePlayerThroughOnceOpen()
        {
            OpenEditor();
            Place("1120", 4, 0);
            Place("1010", 9, 0);
            Place("1013", 8, 2);
            Place("1025", 6, 0);
            Place("1024", 1, 0);
            Place("1024", 12, 0);
            host.Run("click Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            // from the right through the stone door, its pedal held down by the box; then from the left through the lever door
            Transform fromRight = CharacterManager.Instance.currentPlayer.transform;
            Hold("btn_left", 2f);
            Engine.Wait(1f);
            Transform fromLeft = CharacterManager.Instance.currentPlayer.transform;
            Hold("btn_right", 2f);
            Assert.True(fromRight.position.x < 7f && fromLeft.position.x > 5f, fromRight.position + " " + fromLeft.position);
        }

        /// <summary>Taps a placed item, opens its parameter window, runs the commands given there and confirms.</summary>
        private void SetParameters(int x, int y, params string[] commands)
        {
            // The tap selects the item, the edit button opens its window, the given commands
            // change it and OK confirms.
            foreach (string line in new[] { "tap " + x + " " + y, "click Canvas_SelectItemBar/buttons/Button_Edit(Clone)" }.Concat(commands).Append("click Canvas_EditItem/root/Button_OK(Clone)/button"))
            {
                // Each reply must not be one of the host's failure messages, so a missing button
                // or bad command fails at the line that caused it.
                Assert.DoesNotMatch("^(no |usage|bad command|nothing at)|not on screen|does not take", host.Run(line));
            }
        }

        [Fact]
        public void AWindmillSetAnticlockwiseCarriesToTheLeft()
        {
            OpenEditor();
            Place("1107", 12, 5);
            // The second choice's "right" arrow picks the setting. The box on top must end left of
            // 11.7, while the carriers test with select_number 1 sees it move right.
            SetParameters(12, 5, "click Canvas_EditItem/root/DynamicChoice(Clone)#1/right");
            Place("1013", 12, 8);
            Transform plank = Box(12, 8);
            Play();
            Engine.Wait(3f);
            Assert.True(plank.position.x < 11.7f, "windmill " + plank.position);
        }

        [Fact]
        public void ASpringsHeightIsSetByItsSlider()
        {
            OpenEditor();
            SceneItemBase spring = Place("1109", 3, 0);
            SetParameters(3, 0, "type Canvas_EditItem/root/DynamicSlider(Clone)/bar 1");
            // Typing 1 on the slider leaves exactly one meta, and it reads height 4.
            Assert.Equal("slider_height=4", string.Join(",", spring.sceneItemInfos.metas.Select(m => m.tag + "=" + m.value)));
        }

        [Fact]
        public void ATowerShootsNoMoreOnceThePlayIsRestarted()
        {
            OpenEditor();
            Place("1309", 5, 0);
            SetParameters(5, 0, "type Canvas_EditItem/root/DynamicSlider(Clone)/bar 1");
            Place("1024", 1, 0);
            Place("1025", 16, 0);
            host.Run("click Canvas_EditMain/typeBar/btn_start");
            // The restart comes two seconds into the play. Three and a half seconds later the
            // character must still have control and the guide tip must be empty.
            Engine.Wait(2f);
            host.Run("click Canvas_Control/btn_restart");
            Engine.Wait(3.5f);
            Assert.True(CharacterManager.Instance.currentPlayer.mHContoller.isCrtl && Host.FindPath("Canvas_Control/guide").transform.Find("tips/text").GetComponent<UnityEngine.UI.Text>().text == "");
        }

        /// <summary>Taps a placed item and deletes it from its bar.</summary>
        private void Delete(int x, int y)
        {
            host.Run("tap " + x + " " + y);
            host.Run("click Canvas_SelectItemBar/buttons/Button_Rem(Clone)");
        }

        [Fact]
        public void PairedItemsPlaceTheirPartnersAndAreDeletedWithThem()
        {
            EditMesh mesh = OpenEditor();
            var portal = (TwinItem)Place("1015", 4, 3);
            SceneItemBase doorSwitch = Place("1209", 8, 3), socket = Place("1210", 13, 3);
            // This local At shadows nothing in this class. It gives the ID at a cell, or null for
            // an empty one.
            string At(int x, int y) => mesh.GetSceneItemOne(new Vector2(x, y))?.ID;
            // The portal at 4,3 adds its partner at 3,3. The 1209 item adds 1207 and 1208 on both
            // sides, and the 1210 item adds 1205, 1206 and a 1204 above it.
            Assert.Equal(new[] { "1015", "1207", "1208", "1204", "1205", "1206" }, new[] { At(3, 3), At(7, 3), At(9, 3), At(13, 4), At(11, 3), At(15, 3) });
            Assert.Same(portal, portal.otherTwinItem.otherTwinItem);
            Assert.Equal("1015", portal.otherTwinItem.SceneItemInfo.id);
            // A second 1015 is refused, and Place gives null.
            Assert.Null(Place("1015", 5, 3));
            // Each delete names a partner cell, not the placed item's, and its whole group goes
            // with it.
            Delete(3, 3);
            Delete(7, 3);
            Delete(13, 4);
            Engine.Tick();
            // Adding "1024" before Distinct lets the check pass whether or not a 1024 item is
            // left. It fails only if anything else remains.
            Assert.Equal(new[] { "1024" }, mesh.GetAllSceneItem().Select(i => i.ID).Concat(new[] { "1024" }).Distinct());
        }

        [Fact]
        public void CarriersMoveWhatStandsOnThem()
        {
            OpenEditor();
            Place("1104", 2, 0, "toggle_direction", "1");
            Place("1104", 3, 0, "toggle_direction", "1");
            Place("1013", 2, 1);
            Place("1105", 14, 0);
            Place("1013", 15, 0);
            SceneItemBase beam = Place("1108", 8, 3);
            Place("1013", 6, 4);
            Place("1107", 12, 5, "select_number", "1");
            Place("1013", 12, 8);
            // The platform's parameters are set to direction 3, speed 1 and move 3, and a box sits
            // on it at 2,5.
            SceneItemBase platform = Place("1101", 2, 4, "toggle_direction", "3", "toggle_speed", "1", "slider_move", "3");
            Place("1013", 2, 5);
            // All boxes are taken before the start, so the checks after it read the same objects.
            Transform belt = Box(2, 1), wind = Box(15, 0), tray = Box(6, 4), plank = Box(12, 8), ride = Box(2, 5);
            Play();
            Engine.Wait(2f);
            Assert.True(belt.position.x > 4f, "conveyor " + belt.position);
            Assert.True(wind.position.x > 16f, "fan " + wind.position);
            Assert.True(beam.transform.Find("left").localPosition.y < -1.8f && tray.position.y < 2.2f, "balance beam " + tray.position);
            Assert.True(plank.position.x > 12.5f, "windmill " + plank.position);
            // The box riding the platform is parented to it, which carries it along.
            Assert.True(ride.position.x > 3.5f && ride.parent == platform.transform, "platform " + ride.position);
        }

        [Fact]
        public void SpringsBounceWhatFallsOnThem()
        {
            OpenEditor();
            Place("1109", 3, 0);
            Place("1110", 8, 0);
            Place("1013", 3, 2);
            Place("1013", 8, 2);
            Transform a = Box(3, 2), b = Box(8, 2);
            Play();
            float aTop = 0f, bTop = 0f;
            for (int i = 0; i < 100; i++)
            {
                Engine.Tick();
                // Heights count only after frame 30, so the boxes' own drop from y 2 never reaches
                // a maximum. Until then both stay at 0.
                aTop = i > 30 ? Mathf.Max(aTop, a.position.y) : 0f;
                bTop = i > 30 ? Mathf.Max(bTop, b.position.y) : 0f;
            }
            Assert.True(aTop > 2f && bTop > 3f, aTop + " " + bTop);
        }

        [Fact]
        public void OneWayChannelLetsThroughOneWayOnly()
        {
            OpenEditor();
            Place("1111", 4, 3);
            Place("1013", 4, 6);
            Place("1111", 9, 3);
            // This spring is set to height 5 and launches the box at 9,1 up through the second
            // channel.
            Place("1110", 9, 0, "slider_height", "5");
            Place("1013", 9, 1);
            Transform above = Box(4, 6), below = Box(9, 1);
            Play();
            Engine.Wait(2.5f);
            // what went up through the channel then stands on it, on its own layer again
            Assert.True(above.position.y > 3f && below.position.y > 3.5f && below.gameObject.layer == 12, above.position + " " + below.position + " layer " + below.gameObject.layer);
        }

        [Fact]
        public void ItemsSurviveASaveAndReloadWithTheirParameters()
        {
            EditMesh mesh = OpenEditor();
            Place("1015", 2, 1);
            Place("1209", 6, 1);
            Place("1210", 12, 1);
            Place("1111", 4, 5, "choice_bricktype", "0");
            Place("1101", 8, 5, "toggle_direction", "3", "toggle_speed", "2", "slider_move", "4");
            Place("1203", 11, 5, "select_receiveid", "3", "choice_receivestatus", "4");
            Place("1309", 14, 5, "toggle_direction", "0", "slider_count", "2");
            // Items are sorted by x*100+y, a key unique while y stays under 100. Each one prints
            // its ID, cell and metadata, so any lost parameter changes the string.
            string Dump() => string.Join(";", mesh.GetAllSceneItem().OrderBy(i => i.mScenePos.x * 100 + i.mScenePos.y)
                .Select(i => i.ID + "@" + i.mScenePos + ":" + string.Join(",", i.sceneItemInfos.metas.Select(m => m.tag + "=" + m.value))));
            string before = Dump();
            host.Run("click Canvas_EditMain/typeBar/btn_save");
            // The ticks let the save finish before the scene is reloaded.
            Engine.Tick(3);
            // The saved map is selected first, so the new EditScene loads it rather than a new
            // one.
            ChartManager.selectEditMap = mesh.MapUUID;
            SceneManager.LoadScene("EditScene");
            Engine.Tick(3);
            // The old mesh belonged to the unloaded scene, so the instance is read again.
            mesh = EditMesh.Instance;
            Assert.Equal(before, Dump());
            var portal = (TwinItem)mesh.GetSceneItemOne(new Vector2(2, 1));
            Assert.Same(portal, portal.otherTwinItem.otherTwinItem);
            Assert.Equal(new[] { "1207", "1208" }, ((GroupSceneItem)mesh.GetSceneItemOne(new Vector2(6, 1))).groupOtherTwinItems.Select(t => t.ID));
            Assert.Equal(new[] { "1204", "1205", "1206" }, ((GroupSceneItem)mesh.GetSceneItemOne(new Vector2(12, 1))).groupOtherTwinItems.Select(t => t.ID));
            Place("1013", 4, 8);
            Transform box = Box(4, 8);
            Play();
            Engine.Wait(1.5f);
            // After the reload the channel still holds a box dropped onto it, so its settings came
            // back too.
            Assert.True(box.position.y > 5f, "one-way channel after reload " + box.position);
        }

        [Fact]
        public void APotionPickedUpGivesASkillUse()
        {
            OpenEditor();
            SceneItemBase potion = Place("1217", 2, 0);
            Play();
            Engine.Wait(1.5f);
            CharacterBase player = CharacterManager.Instance.currentPlayer;
            int uses = player.mSkillUseCount;
            Hold("btn_right", 2.5f);
            Assert.False(potion.gameObject.activeSelf);
            // Walking over the potion hides it and adds exactly one skill use.
            Assert.Equal(uses + 1, player.mSkillUseCount);
        }

        [Fact]
        public void BombsBreakStonesStunFlowersAndSetOffTheirNeighbours()
        {
            OpenEditor();
            SceneItemBase stone = Place("1214", 3, 0), flower = Place("1302", 4, 0);
            SceneItemBase[] chain = { Place("1215", 8, 0), Place("1215", 9, 0), Place("1215", 10, 0) };
            Place("1013", 8, 2);
            Transform box = Box(8, 2);
            Play();
            Engine.Wait(1.5f);
            // The first skill click throws the girl's bomb, and the one 1.2 seconds later sets it
            // off.
            host.Run("click Canvas_Control/btn_skill");
            Engine.Wait(1.2f);
            host.Run("click Canvas_Control/btn_skill");
            Assert.False(stone.gameObject.activeSelf, "the girl's bomb breaks the stone");
            Assert.Equal(SceneItemCorpseFlower.CorpseFlowerState.Muddle, ((SceneItemCorpseFlower)flower).State);
            // A bomb counts as set off when its collider is a trigger on layer 0.
            bool Open(SceneItemBase b) => b.GetComponent<Collider2D>().isTrigger && b.gameObject.layer == 0;
            // The box from 8,2 fell onto the first chain bomb, which set off the other two, so the
            // box sinks below 0.5.
            Assert.True(box.position.y < 0.5f && chain.All(Open), "the box set off the chain bomb under it, and that its neighbours " + box.position);
            Engine.Wait(4f);
            // Four seconds later only the bomb under the box is still set off.
            Assert.Equal(new[] { true, false, false }, chain.Select(Open));
        }

        [Fact]
        public void HazardsKill()
        {
            // Each hazard gets a new editor and play, so one death cannot carry into the next.
            foreach ((string id, int x, int y) in new[] { ("1302", 5, 0), ("1303", 8, 0), ("1309", 9, 0), ("1304", 5, 1), ("1102", 5, 0) })
            {
                OpenEditor();
                Place(id, x, y);
                Play();
                Engine.Wait(1f);
                CharacterBase player = CharacterManager.Instance.currentPlayer;
                Hold("btn_right", 2.5f);
                // Losing control is the sign of death here. Two seconds later she must be back
                // near the birth point at cell 0.
                Assert.False(player.mHContoller.isCrtl, id + " killed the player at " + player.transform.position);
                Engine.Wait(2f);
                Assert.True(player.transform.position.x < 1f, id + " reborn at the start: " + player.transform.position);
            }
        }

        [Fact]
        public void APortalTakesThePlayerToItsPartner()
        {
            OpenEditor();
            Place("1015", 3, 0);
            // The swipe drags the portal's partner from cell 3 to 12, and the type check confirms
            // it landed there.
            host.Run("swipe 3 0 12 0");
            Assert.IsType<PortalItem>(EditMesh.Instance.GetSceneItemOne(new Vector2(12, 0)));
            Place("1024", 0, 0);
            Place("1024", 1, 0);
            Place("1025", 17, 0);
            host.Run("click Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            // the second character goes in right after the first: each light of the portal goes out after a second
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/btn_right" }));
            Engine.Wait(0.3f);
            // The "#1" suffix picks the second toggle, which switches to the other character.
            host.Run("toggle Canvas_Control/toggles_Content/UISelectPlayerItem(Clone)#1");
            Hold("btn_right", 1f);
            Engine.Wait(1f);
            Vector3 p = CharacterManager.Instance.currentPlayer.transform.position;
            Assert.True(p.x > 11.5f, "portal " + p);
            // Both characters, not only the one in play, end past the moved portal.
            Assert.True(UnityEngine.Object.FindObjectsOfType<CharacterBase>().All(c => c.transform.position.x > 11.5f));
            // No pickup effect of the portal may still be active once both have passed.
            Assert.DoesNotContain(Engine.RootObjects(), o => o.name == "CFXM2_PickupDiamond2(Clone)" && o.activeSelf);
        }

        [Fact]
        public void ACrumblingPlatformBreaksUnderThePlayerAndComesBack()
        {
            OpenEditor();
            // The platform's body breaks 0.5 seconds after being stood on and is set to come back.
            // The birth point at 2,3 puts the character right on it.
            GameObject body = Place("1103", 2, 2, "slider_disapeartime", "0.5", "toggle_spacetime", "3").transform.Find("body").gameObject;
            Place("1024", 2, 3);
            Place("1025", 17, 0);
            host.Run("click Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(2.5f);
            Transform player = CharacterManager.Instance.currentPlayer.transform;
            Assert.True(!body.activeSelf && player.position.y < 0.5f, "broken " + player.position);
            // After three more seconds the body has come back.
            Engine.Wait(3f);
            Assert.True(body.activeSelf);
            // the play restarted while it crumbles under the character: it does not break after the restart
            host.Run("click Canvas_Control/btn_restart");
            Engine.Wait(1.2f);
            // The second restart comes 1.2 seconds after the first, while the platform is
            // crumbling under the new character. Half a second on, the body must still be whole.
            host.Run("click Canvas_Control/btn_restart");
            Engine.Wait(0.5f);
            Assert.True(body.activeSelf);
        }

        [Fact]
        public void TimersSignalOnTheirClockAndClocksZeroTheLevelTime()
        {
            OpenEditor();
            // This timer sends trigger 1 on a clock set from 1 to 2.
            Place("1212", 2, 4, "select_triggerid", "1", "select_starttime", "1", "select_endtime", "2");
            // This item receives 1 and sends 2 after 1.
            Place("1211", 4, 4, "select_receiveid", "1", "choice_receivestatus", "1", "select_triggerid", "2", "select_time", "1");
            SceneItemBase[] doors = { Place("1203", 8, 0, "select_receiveid", "1", "choice_receivestatus", "1"), Place("1203", 10, 0, "select_receiveid", "2", "choice_receivestatus", "1") };
            SceneItemBase[] clocks = { Place("1216", 3, 0), Place("1216", 4, 0) };
            Play();
            Engine.Wait(0.5f);
            // At 0.5 seconds neither door has had a signal.
            Assert.Equal(new[] { false, false }, doors.Select(Opened));
            Engine.Wait(2f);
            // At 2.5 seconds both doors are open.
            Assert.Equal(new[] { true, true }, doors.Select(Opened));
            Engine.Wait(0.8f);
            // At 3.3 seconds the first door has shut again and the second is still open.
            Assert.Equal(new[] { false, true }, doors.Select(Opened));
            // the second clock, picked up while the first one's offset stands, still brings the time to zero
            Hold("btn_right", 1.5f);
            Assert.False(clocks[0].gameObject.activeSelf || clocks[1].gameObject.activeSelf);
            // Both clocks are gone and the level time is under 1.5, although about five seconds
            // have passed.
            Assert.True(InitGame.Instance.gameTime < 1.5f, "level time " + InitGame.Instance.gameTime);
        }

        [Fact]
        public void AWaterColumnLiftsWhatEntersIt()
        {
            OpenEditor();
            SceneItemBase water = Place("1106", 3, 0, "slider_height", "4");
            Play();
            Engine.Wait(1.5f);
            // The skill is used twice with the default role, 1.2 seconds apart, and the column's
            // water is then active.
            host.Run("click Canvas_Control/btn_skill");
            Engine.Wait(1.2f);
            host.Run("click Canvas_Control/btn_skill");
            Engine.Wait(0.5f);
            Assert.True(water.transform.Find("water").gameObject.activeSelf, "water on");
            Transform player = CharacterManager.Instance.currentPlayer.transform;
            // Right stays held through the whole loop, so the character keeps walking into the
            // column.
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/btn_right" }));
            float top = 0f, full = 0f;
            for (int i = 0; i < 100; i++)
            {
                Engine.Tick();
                top = Mathf.Max(top, player.position.y);
                Spine.TrackEntry track = player.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.Tracks[0];
                // In the Spine runtime a track entry's ToString gives its animation's name. The
                // longest TrackTime seen while "full" plays is kept.
                full = track.ToString() == "full" ? Mathf.Max(full, track.TrackTime) : full;
            }
            Assert.True(top > 2f, "water " + top + " " + player.position);
            // its animation plays on while the character is in the water, not started again at each frame
            Assert.True(full > 0.5f, "full " + full);
        }
    }
}
