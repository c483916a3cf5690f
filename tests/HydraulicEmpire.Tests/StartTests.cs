using System;
using System.Collections.Generic;
using System.Linq;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;

namespace HydraulicEmpire.Tests
{
    /// <summary>The game starts to its main menu, and the content it loads works.</summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture G;
        public StartTests(GameFixture g) { G = g; }

        [Fact]
        public void GameShowsTheIntroThenTheMainMenuWhoseExitButtonEndsTheProgram()
        {
            // The intro's three 867 ms rounds (fade in, hold, fade out), then the menu state. A
            // frame may run several updates to catch up (MonoGame caps that at 500 ms).
            Assert.InRange(G.IntroTime.TotalMilliseconds, 3 * 867, 3 * 867 + 600);
            Assert.Equal((int)GameStates.MainMenuState, G.StateAfterIntro);
            G.Run(() =>
            {
                Globals.GameState = (int)GameStates.MainMenuState;
                G.Frame();
                MainMenu menu = Get<MainMenu>(G.Game, "mainMenu");
                List<Button2d> buttons = Get<List<Button2d>>(menu, "buttonList");
                Assert.Equal(new[] { "PlayButton", "OptionsButton", "ExitButton", "NotesCreditsButton" },
                    buttons.Select(b => b.myModel.Name.Split('\\', '/').Last()));

                int requests = G.ExitRequests;
                buttons[2].CallDelegate();
                Assert.Equal(-1, Globals.GameState);
                G.Frame();
                Assert.Equal(requests + 1, G.ExitRequests);
                Globals.GameState = (int)GameStates.MainMenuState;
            });
        }

        static void AssertPackageFindsItsParameters(ShaderPackage package, string effect)
        {
            Assert.Equal(effect, package.effect.Name.Replace('\\', '/'));
            // modelPos is only looked up, FilterColor is null-checked where it is set; every other
            // handle is set without a check when the package draws.
            foreach (var field in package.GetType().GetFields().Where(f => f.FieldType == typeof(EffectParameter)))
                if (field.Name != "modelPos" && field.Name != "filterColorParameter")
                    Assert.True(field.GetValue(package) != null, package.GetType().Name + "." + field.Name + " not found in " + effect);
        }

        [Fact]
        public void LevelLoadsItsSkinnedModelsWithTheirClipsAndItsDoodadsWithTheirEffects()
        {
            G.Run(() =>
            {
                Level level = G.LoadLevel(1);

                // The keeper: skinned, idle, with every clip he runs long enough for its fire time.
                Builder builder = Get<Builder>(level, "builder");
                var clips = Get<SkinningData>(builder, "skinningData").AnimationClips;
                foreach (var (clip, fire) in new[] { ("Walk", 0), ("Standing", 0), ("Build", 0), ("Attack", 425), ("Special", 400) })
                    Assert.True(clips.ContainsKey(clip) && clips[clip].Duration.TotalMilliseconds > fire, "Builder clip " + clip);
                Assert.Equal("Standing", builder.CurrentClipName);
                Assert.All(builder.MyModel.Meshes.SelectMany(m => m.Effects), e => Assert.IsType<SkinnedEffect>(e));
                AssertPackageFindsItsParameters(Assert.IsType<SkinPackage>(builder.shaderPackage), "Shaders/SkinMap");
                builder.GetAbsoluteTransform("Barrel");

                // A Grunt as the first wave sends it: walking, with its fire-breath clip and bones.
                HexGrid grid = Get<HexGrid>(level, "grid");
                WaveItem first = Get<List<Wave>>(level, "waves")[0].starts[0].items[0];
                Globals.gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(first.itemTimer.MSec));
                first.Update(grid);
                Grunt grunt = Assert.IsType<Grunt>(Assert.Single(Get<List<Mob>>(level, "mobs")));
                clips = Get<SkinningData>(grunt, "skinningData").AnimationClips;
                foreach (var (clip, fire) in new[] { ("Walk", 0), ("Death", 0), ("LayingDead", 0), ("FireBreath", 1000) })
                    Assert.True(clips.ContainsKey(clip) && clips[clip].Duration.TotalMilliseconds > fire, "Grunt clip " + clip);
                Assert.Same(clips["Walk"], grunt.AnimationPlayer.CurrentClip);
                foreach (string bone in new[] { "Hit", "Head", "Steam2", "Steam3", "UpperBack" })
                    grunt.GetAbsoluteTransform(bone);

                // A static doodad: BasicEffect meshes drawn through the texture-map package.
                Doodad gear = Get<Doodad>(level, "selectionGear");
                Assert.All(gear.MyModel.Meshes.SelectMany(m => m.Effects), e => Assert.IsType<BasicEffect>(e));
                AssertPackageFindsItsParameters(Assert.IsType<BasePackage>(gear.shaderPackage), "Shaders/Doodads/TextureMap");

                // And the level, its mob and doodads draw with them.
                G.Frame();
            });
        }
    }
}
