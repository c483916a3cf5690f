/*
 * Wraps a skinned model with two animation players: animationPlayer plays clips, and bindPlayer
 * stays at the bind pose. Constructing the object or assigning MyModel runs SkinModel. SkinModel
 * requires a SkinningData tag, resets the animation state, copies the bind pose and tries to start
 * a "Walk" clip. It also swaps SkinnedEffect mesh parts for clones of a custom effect and works
 * out startBone. Update advances the clip by scaled game time, or restores the bind pose once when
 * requested, then recomputes world and skin transforms for both players. Bone lookups and
 * bind-pose copies subtract startBone from model bone indices to index the players' arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object3d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    public class Skinned3dMap : Doodad
    {
        /// <summary>
        /// When set while not animating, the next Update copies the bind pose into animationPlayer
        /// once and then clears this flag.
        /// </summary>
        protected bool needBindPos;
        protected bool runBones;
        /// <summary>
        /// Offset subtracted from model bone indices to get indices into
        /// animationPlayer.boneTransforms.
        /// </summary>
        protected int startBone;
        protected float animationSpeed;
        protected String currentClipName;
        protected AnimationClip clip;
        protected Matrix view, projection;
        protected Matrix[] bindPosMatrix;
        protected SkinningData skinningData;
        protected List<SkinAnimation> skinAnimations = new List<SkinAnimation>();

        // Constructors for the 3d Map animated child
        public Skinned3dMap(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s) : base(model, p, d, r, s)
        {
            // Shader packages are set before SkinModel runs; SkinModel itself does not touch them.
            shaderPackage = new SkinPackage();
            shadowPackage = new ShadowSkinMapShader();
            SkinModel();
        }

        //Dat Important Stuff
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
            set
            {
                myModel = value;
                // Re-skinning runs before the texture lookup, so the first effect is read after
                // SkinModel has replaced the mesh parts' effects.
                SkinModel();
                try
                {
                    // Takes the texture from the first mesh's first effect, trying a BasicEffect
                    // cast and falling back to a SkinnedEffect cast if that cast throws.
                    BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
                    AddAddonTex(basicEffect.Texture, "base");
                }
                catch
                {
                    SkinnedEffect skinnedEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
                    AddAddonTex(skinnedEffect.Texture, "base");
                }
                addonTextures[0].active = true;
            }
        }

        public new bool RunBones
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

        // Update Function
        public override void Update()
        {
            if (animate)
            {
                if (clip != null)
                {
                    // Elapsed ticks are scaled and truncated, e.g. a 16.67 ms frame at
                    // animationSpeed 0.5 advances the clip by about 8.33 ms.
                    TimeSpan t = TimeSpan.FromTicks((long)(Globals.gameTime.ElapsedGameTime.Ticks * animationSpeed));
                    animationPlayer.Update(t, true, Matrix.Identity, reverseAnimation);
                    hasUpdated = true;
                }
            }
            else if (needBindPos)
            {
                // Copies Bones.Count - startBone entries, e.g. 30 bones with startBone 3 copies 27
                // matrices.
                for (int b = 0; b < myModel.Bones.Count - startBone; b++)
                {
                    animationPlayer.boneTransforms[b] = BindPosMatrix[b];
                }
                needBindPos = false;
            }
            // Both players are recomputed every update, even when nothing is animating, so
            // bindPlayer's skin transforms stay current.
            animationPlayer.UpdateWorldTransforms(Matrix.Identity);
            bindPlayer.UpdateWorldTransforms(Matrix.Identity);
            animationPlayer.UpdateSkinTransforms();
            bindPlayer.UpdateSkinTransforms();
            base.Update();
        }

        /// <summary>
        /// An unknown clip name throws inside the try and is swallowed; currentClipName is already
        /// set to CLIP while clip and the player keep their previous values.
        /// </summary>
        public void RunClip(String CLIP, int FIRE = 9999999)
        {
            try
            {
                currentClipName = CLIP;
                clip = skinningData.AnimationClips[CLIP];
                animationPlayer.StartClip(clip);
                animationPlayer.fireTime = FIRE;
                // Advancing by one unscaled frame right away makes the new clip's pose take effect
                // without waiting for Update.
                TimeSpan t = TimeSpan.FromTicks(Globals.gameTime.ElapsedGameTime.Ticks);
                animationPlayer.Update(t, true, Matrix.Identity, reverseAnimation);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Multiplies the bone's transform by each ancestor's in turn, child first. The walk stops
        /// at the root or at the first ancestor whose index falls below startBone, e.g. with
        /// startBone 3 an ancestor at index 2 gives -1 and ends the walk.
        /// </summary>
        public Matrix GetAbsoluteTransform(string boneName)
        {
            int bone = myModel.Bones[boneName].Index - startBone;
            ModelBone mb = myModel.Bones[boneName];
            Matrix bMat = animationPlayer.boneTransforms[bone];
            mb = myModel.Bones[boneName].Parent;
            while (mb != null)
            {
                bone = mb.Index - startBone;
                if (bone >= 0)
                {
                    bMat *= animationPlayer.boneTransforms[bone];
                    mb = mb.Parent;
                }
                else
                {
                    break;
                }
            }
            return bMat;
        }

        public Matrix GetAbsoluteTransformAll(string boneName)
        {
            int bone = myModel.Bones[boneName].Index - startBone;
            ModelBone mb = myModel.Bones[boneName];
            Matrix bMat = animationPlayer.boneTransforms[bone];
            mb = myModel.Bones[boneName].Parent;
            while (mb != null)
            {
                bone = mb.Index - startBone;
                if (bone >= 0)
                {
                    bMat *= animationPlayer.boneTransforms[bone];
                    mb = mb.Parent;
                }
                else
                {
                    break;
                }
            }
            // Same chain as GetAbsoluteTransform, then multiplied by the object's current
            // matRotation.
            return bMat * matRotation;
        }

        public virtual void SkinModel()
        {
            // Every later step reads skinningData, so a model without the tag is rejected before
            // any state changes.
            skinningData = myModel.Tag as SkinningData;
            if (skinningData == null)
                throw new InvalidOperationException
                    ("This model does not contain a SkinningData tag.");
            animate = false;
            needBindPos = false;
            runBones = true;
            animationSpeed = 1.0f;
            bindPosMatrix = new Matrix[skinningData.BindPose.Count];
            worldMat = Matrix.Identity;
            view = Matrix.Identity;
            projection = Matrix.Identity;
            for (int b = 0; b < skinningData.BindPose.Count; b++)
            {
                bindPosMatrix[b] = skinningData.BindPose[b];
            }
            animationPlayer = new AnimationPlayer(skinningData);
            bindPlayer = new AnimationPlayer(skinningData);
            // RunClip catches its own errors, so a model without a "Walk" clip starts nothing
            // here.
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
                    catch
                    {
                    }
                }
            }
            // The loaded effect is cloned per mesh part so each part gets its own parameter
            // values; only parts whose current effect is a SkinnedEffect are replaced.
            Effect e = Globals.content.Load<Effect>("shaders/CustomSkinnedEffect");
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    SkinnedEffect oldEffect = meshPart.Effect as SkinnedEffect;
                    if (oldEffect != null)
                    {
                        meshPart.Effect = e.Clone();
                    }
                }
            }
            // Overwrites any pose computed by the RunClip call above, so both players begin at the
            // bind pose.
            skinningData.BindPose.CopyTo(animationPlayer.boneTransforms, 0);
            skinningData.BindPose.CopyTo(bindPlayer.boneTransforms, 0);
            currentAnimation = 0;
            skinAnimations.Clear();
            skinAnimations.Add(new SkinAnimation(bindPosMatrix));
            // startBone is chosen in this order: the bone after "Rig", the first bone whose name
            // contains "Master", "LowerTorso", "Handle", and finally the constant 3, each fallback
            // reached through a caught exception.
            try
            {
                startBone = myModel.Bones["Rig"].Index + 1;
            }
            catch
            {
                try
                {
                    startBone = -1;
                    for (int b = 0; b < myModel.Bones.Count; b++)
                    {
                        if (myModel.Bones[b].Name.Contains("Master"))
                        {
                            startBone = myModel.Bones[b].Index;
                            break;
                        }
                    }
                    // The throw is what moves a failed "Master" search on to the next fallback.
                    if (startBone < 0)
                        throw new KeyNotFoundException("Master");
                }
                catch
                {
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

        public override void DrawShadowMap()
        {
            // The shadow pass is skipped until hasUpdated and hasBeenDrawn are both set.
            if(hasUpdated && hasBeenDrawn)
                base.DrawShadowMap();
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            if (hasUpdated && hasBeenDrawn)
                base.Draw(SHADOWMAP);
            // The flag is set after the check, so the first Draw call never renders and later
            // calls render once hasUpdated is true.
            hasBeenDrawn = true;
        }
    }
}
