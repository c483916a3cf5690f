/*
 * Wraps a skinned model so it can play clips from the SkinningData in the model's Tag, or stay in
 * bind pose, and draws it with CustomSkinnedEffect. SkinModel must run first (the constructor and
 * the MyModel setter call it): it builds two AnimationPlayers, copies the bind pose, swaps each
 * SkinnedEffect for a CustomSkinnedEffect and picks startBone. Update advances the current clip by
 * scaled game time and refreshes world and skin transforms for both players; Draw then passes the
 * skin transforms to every effect. startBone offsets model bone indices into the players'
 * boneTransforms arrays, so the bone lookups depend on it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Object3d
{
    /// <summary>
    /// Skinned3d is the 3D model class used for skinned animation models.
    /// </summary>
    ///
    public class Skinned3d : Animated3d
    {
        protected bool animate = false;/// animate is whether the animation of the model us updated (or Bind position)
        /// <summary>
        /// When set while animate is false, the next Update copies the bind pose into the animation
        /// player once and then clears this flag.
        /// </summary>
        protected bool needBindPos = false;
        protected bool runBones;/// runBones causes the bone transforms to overrule model vertex transforms.  If animate is false then the model is displayed in its bind position.
        protected int startBone; /// startBone is used to access bones that effect model vertices.  You should generally start at the first bone that effects the vertices.
        protected float animationSpeed; /// animationSpeed is a multiplier for the time of animation.  Try values from 0.1 to 2.0....
        protected string currentClipName; /// currentClipName is the current Animation Clip playing.
        protected AnimationClip clip; /// clip is the animation clip from xna tools.
        protected AnimationPlayer animationPlayer; /// animationPlayer allows access to the animation transforms.  
        protected AnimationPlayer bindPlayer; /// bind pose player
        /// <summary>
        /// View and projection are set to identity in SkinModel; Draw takes its matrices from
        /// Globals3d instead.
        /// </summary>
        protected Matrix view;
        protected Matrix projection;
        protected Matrix[] bindPosMatrix; /// bindPosMatrix is the array of bind position matricies.
        /// <summary>
        /// Update uses the entry at currentAnimation only when no clip is set.
        /// </summary>
        protected List<SkinAnimation> skinAnimations = new List<SkinAnimation>();
        protected SkinningData skinningData;
        /// <summary>
        /// SkinModel runs after the base constructor and reads myModel.Tag; it throws
        /// InvalidOperationException when that tag is not SkinningData.
        /// </summary>
        public Skinned3d(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s)
            : base(model, p, d, r, s)
        {
            SkinModel();
        }
        public bool Animate
        {
            get { return animate; }
            set { animate = value; }
        }
        public float AnimationSpeed
        {
            get { return animationSpeed; }
            set { animationSpeed = value; }
        }
        public override Model MyModel
        {
            get { return myModel; }
            // Re-skins the new model, then registers the first effect's texture as the "base"
            // addon. After SkinModel that effect is normally a CustomSkinnedEffect, so the
            // SkinnedEffect cast throws and the catch block handles it; any other effect type
            // throws from the catch as well.
            set
            {
                myModel = value;
                SkinModel();
                try
                {
                    SkinnedEffect se = (SkinnedEffect)myModel.Meshes[0].Effects[0];
                    AddAddonTex(se.Texture, "base");
                }
                catch
                {
                    CustomSkinnedEffect se = (CustomSkinnedEffect)myModel.Meshes[0].Effects[0];
                    AddAddonTex(se.Texture, "base");
                }
                // Marks the first addon texture active, so addonTextures must hold at least one
                // entry here.
                addonTextures[0].active = true;
            }
        }
        public bool RunBones
        {
            get { return runBones; }
            set { runBones = value; }
        }
        public int StartBone
        {
            get { return startBone; }
            set { startBone = value; }
        }
        public string CurrentClipName
        {
            get { return currentClipName; }
            set { currentClipName = value; }
        }
        public Matrix WorldMat
        {
            get { return worldMat; }
        }
        public Matrix View
        {
            get { return view; }
        }
        public Matrix Projection
        {
            get { return projection; }
        }
        public Matrix[] BindPosMatrix
        {
            get { return bindPosMatrix; }
        }
        public AnimationPlayer AnimationPlayer
        {
            get { return animationPlayer; }
        }
        public override void Update()
        {
            if (animate)
            {
                // Without a clip, the SkinAnimation at currentAnimation drives the bones, and only
                // if the list has an entry.
                if (clip == null)
                {
                    if (skinAnimations.Count > 0)
                    {
                        skinAnimations[currentAnimation].Update(myModel.Bones, animationPlayer, BindPosMatrix);
                    }
                }
                else
                {
                    // Scales elapsed ticks by animationSpeed: 166,667 ticks at speed 0.5 become
                    // 83,333, so the clip advances at half rate; the cast to long drops any
                    // fraction.
                    TimeSpan TimeSinceLastUpdate = TimeSpan.FromTicks((long)(Globals.gameTime.ElapsedGameTime.Ticks * (animationSpeed)));
                    animationPlayer.Update(TimeSinceLastUpdate, true, Matrix.Identity, reverseAnimation);
                }
            }
            else if (needBindPos)
            {
                // Bone transforms are indexed from startBone, so only Bones.Count - startBone
                // entries are copied, taken from the start of BindPosMatrix.
                for (int i = 0; i < myModel.Bones.Count - startBone; i++)
                {
                    animationPlayer.boneTransforms[i] = BindPosMatrix[i];
                }
                needBindPos = false;
            }
            // Runs on every call, animated or not, so both players' skin transforms stay current
            // for Draw.
            animationPlayer.UpdateWorldTransforms(Matrix.Identity);
            bindPlayer.UpdateWorldTransforms(Matrix.Identity);
            animationPlayer.UpdateSkinTransforms();
            bindPlayer.UpdateSkinTransforms();  
            base.Update();
        }
        /// <summary>
        /// Looks up the clip by name, starts it, stores FIRE in fireTime and applies one frame of
        /// unscaled elapsed time so the pose reflects the clip at once. Any exception here is
        /// swallowed; currentClipName is assigned first, so it changes even when a later step
        /// throws.
        /// </summary>
        public void RunClip(string CLIP, int FIRE = 9999999)
        {
            try
            {
                currentClipName = CLIP;
                clip = skinningData.AnimationClips[CLIP];
                animationPlayer.StartClip(clip);
                animationPlayer.fireTime = FIRE;
                TimeSpan TimeSinceLastUpdate = TimeSpan.FromTicks((Globals.gameTime.ElapsedGameTime.Ticks));
                animationPlayer.Update(TimeSinceLastUpdate, true, Matrix.Identity, reverseAnimation);  
            }
            catch
            {
                
            }
        }
        /// <summary>
        /// Composes the bone's local transform with each ancestor's, child first, stopping at the
        /// first ancestor below startBone. With startBone 3 and a chain 5, 4, 3, 2, it multiplies
        /// boneTransforms[2], [1] and [0], then stops at bone 2 where j is -1. It throws if the
        /// bone itself lies below startBone.
        /// </summary>
        public Matrix GetAbsoluteTransform(string boneName)
        {
            int j = myModel.Bones[boneName].Index - startBone;
            ModelBone mb = myModel.Bones[boneName];
            Matrix absolute = animationPlayer.boneTransforms[j];
            mb = myModel.Bones[boneName].Parent;
            while (mb != null)
            {
                j = mb.Index - startBone;
                if (j >= 0)
                {
                    absolute *= animationPlayer.boneTransforms[j];
                    mb = mb.Parent;
                }
                else
                {
                    break;
                }
            }

            return absolute;
        }
        /// <summary>
        /// Same walk as GetAbsoluteTransform, then applies matRotation, which only Draw recomputes,
        /// so the result uses the rotation from the last Draw.
        /// </summary>
        public Matrix GetAbsoluteTransformAll(string boneName)
        {
            int j = myModel.Bones[boneName].Index - startBone;
            ModelBone mb = myModel.Bones[boneName];
            Matrix absolute = animationPlayer.boneTransforms[j];
            mb = myModel.Bones[boneName].Parent;
            while (mb != null)
            {
                j = mb.Index - startBone;
                if (j >= 0)
                {
                    absolute *= animationPlayer.boneTransforms[j];
                    mb = mb.Parent;
                }
                else
                {
                    break;
                }
            }
            return absolute * matRotation;
        }
        public virtual void SkinModel()
        {
            skinningData = myModel.Tag as SkinningData;
            if (skinningData == null)
                throw new InvalidOperationException("This model does not contain a SkinningData tag.");
            // Resets playback state, so swapping models stops animation and restores speed 1.0.
            animate = false;
            needBindPos = false;
            runBones = true;
            animationSpeed = 1.0f;
            bindPosMatrix = new Matrix[skinningData.BindPose.Count];

            worldMat = Matrix.Identity;
            view = Matrix.Identity;
            projection = Matrix.Identity;

            for (int i = 0; i < skinningData.BindPose.Count; i++)
            {
                bindPosMatrix[i] = skinningData.BindPose[i];
            }

            animationPlayer = new AnimationPlayer(skinningData);
            bindPlayer = new AnimationPlayer(skinningData);
            // Tries to start a "Walk" clip; RunClip swallows its own errors, so a model without
            // one leaves clip null.
            clip = null;
            if (skinningData.AnimationClips != null)
            {
                try
                {
                    RunClip("Walk");
                }
                catch
                {
                    try
                    {
                        RunClip("Walk");
                    }
                    catch { }
                }
            }

            Effect skinEffect = Globals.content.Load<Effect>("shaders/CustomSkinnedEffect");
            // Overwrites both players' bone transforms with the bind pose, so the model starts in
            // bind pose even if Walk was started; animate must be true for Update to show the
            // clip.
            skinningData.BindPose.CopyTo(animationPlayer.boneTransforms, 0);
            skinningData.BindPose.CopyTo(bindPlayer.boneTransforms, 0);
            currentAnimation = 0;
            // The list is rebuilt from this model's bind pose, so currentAnimation 0 matches it.
            skinAnimations.Clear();
            skinAnimations.Add(new SkinAnimation(bindPosMatrix));

            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    SkinnedEffect se = meshPart.Effect as SkinnedEffect;
                    if (se != null)
                    {
                        // Each SkinnedEffect is replaced by a CustomSkinnedEffect built on the
                        // loaded shader, keeping its settings; Draw casts every effect to this
                        // type.
                        CustomSkinnedEffect cse = new CustomSkinnedEffect(skinEffect);
                        cse.CopyFromSkinnedEffect(se);
                        meshPart.Effect = cse;
                    }
                }
            }
            try
            {
                // startBone is the bone after "Rig"; if that lookup throws, the first bone whose
                // name contains "Master" is used, and the later fallbacks are tried when none
                // matches.
                startBone = myModel.Bones["Rig"].Index + 1;
            }
            catch
            {
                try
                {
                    bool found = false;
                    for (int i = 0; i < myModel.Bones.Count; i++)
                    {
                        if (myModel.Bones[i].Name.Contains("Master"))
                        {
                            startBone = myModel.Bones[i].Index;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        throw new InvalidOperationException("No Master bone.");
                }
                catch
                {
                    // Reached when the Master search throws or finds no match; LowerTorso, Handle
                    // and finally index 3 are then tried in turn.
                    try
                    {
                        startBone = myModel.Bones["LowerTorso"].Index;
                    }
                    catch
                    {
                        try
                        {
                            startBone = myModel.Bones["Handle"].Index;
                        }
                        catch
                        {
                            startBone = 3;
                        }
                    }
                }
            }
        }
        public override void Draw()
        {
            // Skips all work when the bounding box is outside the view frustum, so matRotation is
            // not refreshed for culled models.
            if (bb.Intersects(Globals3d.ViewFrustum))
            {
                transforms = animationPlayer.GetSkinTransforms();
                // Rotation applies X, then Y, then Z, then rotMatrixAdditions.
                matRotation = Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);

                matRotation *= rotMatrixAdditions;

                foreach (ModelMesh mesh in myModel.Meshes)
                {
                    foreach (CustomSkinnedEffect effect in mesh.Effects)
                    {
                        if (runBones)
                        {
                            // With runBones false the effect keeps whatever bone transforms it
                            // last received.
                            effect.SetBoneTransforms(transforms);
                        }
                        effect.PreferPerPixelLighting = true;
                        effect.EnableDefaultLighting();
                        effect.AmbientLightColor = new Vector3(0.3f, 0.3f, 0.3f);
                        // Scale, then worldMat, then rotation, then translation to pos, so scaling
                        // and rotation happen about the model origin before it is placed.
                        effect.World = Matrix.CreateScale(scale) * worldMat * matRotation * Matrix.CreateTranslation(pos);
                        effect.Parameters["NormalMap"].SetValue(normalTexture);
                        effect.View = Globals3d.viewMatrix;
                        effect.Projection = Globals3d.projectionMatrix;
                    }
                    mesh.Draw();
                }
            }
        }
    }
}
