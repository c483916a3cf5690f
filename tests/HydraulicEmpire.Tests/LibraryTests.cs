/*
 * Tests FrameAnimation and AnimationPlayer alone, without the game fixture. FrameAnimation reads
 * elapsed time from Globals.gameTime, which Elapse overwrites. AnimationPlayer takes elapsed time
 * in each Update call, with a two-bone SkinningData built by hand. Test parallelization is off for
 * the assembly, so writing the shared Globals.gameTime never overlaps a game test.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;
using Xunit;

namespace HydraulicEmpire.Tests
{
    /// <summary>
    /// The frame stepper and the clip player the buttons, towers and mobs rest on.
    /// </summary>
    public class LibraryTests
    {
        static void Elapse(int MS)
        {
            // Total time stays zero; only the elapsed time per Update is set.
            Globals.gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(MS));
        }

        [Fact]
        public void FrameAnimationStepsThroughItsFramesAndWraps()
        {
            // A 2x2 sheet of 64x64 frames, starting at the second column of the first row.
            FrameAnimation frames = new FrameAnimation(new Vector2(64, 64), new Vector2(2, 2), new Vector2(1, 0), 3, 100);
            // With a 2x2 sheet of 64-pixel frames, column 1 of row 0 starts at x 64, y 0.
            Assert.Equal(new Rectangle(64, 0, 64, 64), frames.SourceRect(128, 128));
            Elapse(60);
            frames.Update();
            // 60 ms is short of the 100 ms a frame lasts, so the frame stays the same.
            Assert.Equal(new Rectangle(64, 0, 64, 64), frames.SourceRect(128, 128));
            frames.Update();
            // The second 60 ms makes 120 ms, so it advances. The next frame wraps past the last
            // column to column 0 of row 1.
            Assert.Equal(new Rectangle(0, 64, 64, 64), frames.SourceRect(128, 128));
            Elapse(100);
            frames.Update();
            Assert.Equal(new Rectangle(64, 64, 64, 64), frames.SourceRect(128, 128));
            frames.Update();
            // After three frames it wraps back to the start frame (1, 0), not to (0, 0).
            Assert.Equal(new Rectangle(64, 0, 64, 64), frames.SourceRect(128, 128));
        }

        // Two bones: a root and a child one unit above it. The clip lasts 1000 ms: the child is
        // at x = 1 from 0 ms and at x = 2 from 800 ms.
        static SkinningData TwoBones()
        {
            // The asserts expect the child's skin translation to be the keyframe (1, 1, 0) offset
            // by the inverse bind's (0, -1, 0), giving (1, 0, 0); at 800 ms the same offset gives
            // (2, 0, 0).
            List<Matrix> bind = new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, 1, 0) };
            List<Matrix> inverse = new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, -1, 0) };
            List<Keyframe> keys = new List<Keyframe>
            {
                new Keyframe(1, TimeSpan.Zero, Matrix.CreateTranslation(1, 1, 0)),
                new Keyframe(1, TimeSpan.FromMilliseconds(800), Matrix.CreateTranslation(2, 1, 0)),
            };
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>
            {
                { "Attack", new AnimationClip(TimeSpan.FromMilliseconds(1000), keys) },
            };
            // The parent list gives the root -1 and makes the child depend on bone 0.
            return new SkinningData(clips, bind, inverse, new List<int> { -1, 0 });
        }

        static void Play(AnimationPlayer PLAYER, int MS, bool REVERSE = false)
        {
            // Each call adds the elapsed time to the clip's position, as the totals traced in the
            // tests show.
            PLAYER.Update(TimeSpan.FromMilliseconds(MS), true, Matrix.Identity, REVERSE);
        }

        [Fact]
        public void ClipFiresOnceAtFireTimeAndTestsTrueAtItsEnd()
        {
            SkinningData data = TwoBones();
            AnimationPlayer player = new AnimationPlayer(data);
            player.StartClip(data.AnimationClips["Attack"]);
            player.fireTime = 425;

            // At 400 ms the 425 ms fire time has not yet passed.
            Play(player, 400);
            Assert.False(player.Fire());
            Assert.False(player.Test());
            Play(player, 50);
            // 450 ms has passed 425, so Fire is true once and false on the next call.
            Assert.True(player.Fire());
            Assert.False(player.Fire());
            Play(player, 540);
            // 990 ms is still short of the 1000 ms clip length, and 1010 ms is past it.
            Assert.False(player.Test());
            Play(player, 20);
            Assert.True(player.Test());
            // It loops on, and stays finished until the next StartClip.
            Play(player, 100);
            Assert.True(player.Test());
            player.StartClip(data.AnimationClips["Attack"]);
            Assert.False(player.Test());
        }

        [Fact]
        public void ClipPosesTheSkinAndPlaysBackwardsInReverse()
        {
            SkinningData data = TwoBones();
            AnimationPlayer player = new AnimationPlayer(data);
            player.StartClip(data.AnimationClips["Attack"]);

            Play(player, 100);
            Assert.Equal(new Vector3(1, 0, 0), player.GetSkinTransforms()[1].Translation);
            Play(player, 750);
            // 850 ms is past the 800 ms key, so the child is at x = 2.
            Assert.Equal(new Vector3(2, 0, 0), player.GetSkinTransforms()[1].Translation);

            player.StartClip(data.AnimationClips["Attack"]);
            Play(player, 100, true);
            // In reverse, 100 ms back from the 1000 ms end is 900 ms, still past the 800 ms key.
            // 300 ms more is 600 ms, before it.
            Assert.Equal(new Vector3(2, 0, 0), player.GetSkinTransforms()[1].Translation);
            Play(player, 300, true);
            Assert.Equal(new Vector3(1, 0, 0), player.GetSkinTransforms()[1].Translation);
            Assert.False(player.Test());
            Play(player, 600, true);
            // 600 ms more runs past the start, which ends the reverse play.
            Assert.True(player.Test());
        }

        [Fact]
        public void PlayerWithoutAClipIsFinishedAndNeverFires()
        {
            AnimationPlayer player = new AnimationPlayer(TwoBones());
            Assert.True(player.Test());
            Assert.False(player.Fire());
            // Without a clip, Test already reports finished and Fire stays false, but Update
            // throws.
            Assert.Throws<InvalidOperationException>(() => Play(player, 10));
        }
    }
}
