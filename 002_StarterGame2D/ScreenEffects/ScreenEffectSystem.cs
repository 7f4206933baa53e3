/*
 * Keeps one global full-screen effect on the "DefaultSceneView" scene view and eases its strength
 * toward a target. All state is static: SetEffectType installs or removes a BloomPostProcessor,
 * and SetParameterTarget sets the goal. Update, called per frame, moves _parameterCurrent toward
 * that goal at ChangeRate per second. Whenever the value changes, UpdateParameter maps it linearly
 * onto the active effect's PARAMETER_RANGE and writes it into the processor's combine material.
 * Initialize needs the scene view to exist already, because SetEffectType looks it up.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Materials;
using GarageGames.Torque.GUI;

using StarterGame2D.Components;

namespace StarterGame2D.ScreenEffects
{
    public class ScreenEffectSystem
    {
        #region Static Constants
        /// <summary>
        /// The index order is fixed by SetEffectType: threshold, blur amount, blur size X and Y,
        /// base intensity, base saturation, bloom intensity, bloom saturation.
        /// </summary>
        static float[] BLOOM_POST_INITIAL_VALUES = new float[] { 0.6f, 6.0f, 1.0f, 1.0f, 1.0f, 1.25f, 0.50f, 0.50f };

        /// <summary>
        /// This array is indexed by (int)_effectType, so its entries must follow the
        /// ScreenEffectType values in order. X is the value written when the parameter is 0, and Y
        /// is the value written when it is 1.
        /// </summary>
        static Vector2[] PARAMETER_RANGE = new Vector2[] { new Vector2( 0.0f, 0.0f ), // None
                                                           new Vector2( 1.0f, 3.0f ), // Saturation
                                                           new Vector2( 0.5f, 10.0f ) };  // Bloom
        #endregion

        #region Static Data Members
        /// <summary>
        /// The rate is in parameter units per second; with the default 2.0, a move from 0 to 1
        /// takes half a second.
        /// </summary>
        static float _changeRate = 2.0f;

        static ScreenEffectType _effectType;
        /// <summary>
        /// _parameterCurrent holds the value last applied, and Update moves it toward
        /// _parameterTarget.
        /// </summary>
        static float _parameterTarget;
        static float _parameterCurrent;

        static ContentManager _content;
        /// <summary>
        /// This holds the last processor SetEffectType built. Switching to None removes it from the
        /// scene view but keeps this reference, which EnableFaderHack still uses.
        /// </summary>
        static BloomPostProcessor _bloomProcessor;
        #endregion

        /// <summary>
        /// Reset member data and save the content manager.
        /// </summary>
        public static void Initialize( ContentManager content )
        {
            // The processor is removed first, so the UpdateParameter call inside this step finds
            // no processor and writes nothing.
            SetEffectType(ScreenEffectType.None);

            _parameterTarget = 0.0f;
            _parameterCurrent = 0.0f;

            _content = content;
        }

        /// <summary>
        /// Update the current effect's amount parameter
        /// </summary>
        /// <param name="gameTime"></param>
        public static void Update( GameTime gameTime )
        {
            Single oldParameter = _parameterCurrent;
 
            if (_parameterCurrent < _parameterTarget)
            {
                // At 60 frames per second the elapsed time is about 0.0167 s, so with rate 2 each
                // frame adds about 0.033. The clamp stops the last step from overshooting, so the
                // value settles exactly on the target instead of swinging around it.
                _parameterCurrent += _changeRate * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if( _parameterCurrent >= _parameterTarget )
                {
                    _parameterCurrent = _parameterTarget;
                }
            }
            else if (_parameterCurrent > _parameterTarget)
            {
                _parameterCurrent -= _changeRate * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if( _parameterCurrent <= _parameterTarget )
                {
                    _parameterCurrent = _parameterTarget;
                }
            }

            // Skipping unchanged frames avoids a scene-view lookup every frame once the target is
            // reached.
            if( oldParameter != _parameterCurrent )
            {
                UpdateParameter();
            }
        }

        /// <summary>
        /// Set the target parameter value [0,1]
        /// </summary>
        public static void SetParameterTarget(Single value, bool bInstant)
        {
            _parameterTarget = value;

            // Without bInstant the value changes only through Update's easing.
            if (bInstant)
            {
                _parameterCurrent = _parameterTarget;
                UpdateParameter();
            }
        }

        /// <summary>
        /// Change the type of effect being applied.
        /// </summary>
        public static void SetEffectType(ScreenEffectType effectType)
        {
            GUISceneview sceneview = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("DefaultSceneView");

            _effectType = effectType;

            switch (_effectType)
            {
                case ScreenEffectType.None:
                    sceneview.PostProcessor = null;
                    TorqueEngineComponent.Instance.Settings.GraphicsClearSettings.ClearBeforeRender = true;
                    break;

                case ScreenEffectType.Saturation:
                case ScreenEffectType.Bloom:
                    // Saturation and Bloom share one processor type and differ only in which
                    // combine-material property UpdateParameter drives. A new processor is built
                    // on every call.
                    BloomPostProcessor bloomPost = new BloomPostProcessor();
                    bloomPost.ExtractMaterial.BloomThreshold = BLOOM_POST_INITIAL_VALUES[0];
                    bloomPost.BlurMaterial.BlurAmount = BLOOM_POST_INITIAL_VALUES[1];
                    bloomPost.BlurMaterial.Size = new Vector2(BLOOM_POST_INITIAL_VALUES[2], BLOOM_POST_INITIAL_VALUES[3]);
                    bloomPost.CombineMaterial.BaseIntensity = BLOOM_POST_INITIAL_VALUES[4];
                    bloomPost.CombineMaterial.BaseSaturation = BLOOM_POST_INITIAL_VALUES[5];
                    bloomPost.CombineMaterial.BloomIntensity = BLOOM_POST_INITIAL_VALUES[6];
                    bloomPost.CombineMaterial.BloomSaturation = BLOOM_POST_INITIAL_VALUES[7];

                    _bloomProcessor = bloomPost;
                    sceneview.PostProcessor = bloomPost;
                    TorqueEngineComponent.Instance.Settings.GraphicsClearSettings.ClearBeforeRender = false;
                    break;
            }

            _parameterCurrent = _parameterTarget * 0.5f;
            // This applies the current target at once, so the new processor starts at the target
            // strength rather than at the initial BaseSaturation or BloomIntensity values.
            SetParameterTarget(_parameterTarget, true);
        }


        public static void EnableFaderHack( bool bFaderHack )
        {
            if( _bloomProcessor != null )
            {
                // Passing true writes 0 and false writes 1; nothing happens if no processor has
                // been built yet.
                _bloomProcessor.CombineMaterial.FaderHack = (bFaderHack) ? 0.0f : 1.0f;
            }
        }

        /// <summary>
        /// Update the current effect's amount parameter
        /// </summary>
        private static void UpdateParameter()
        {
            GUISceneview sceneview = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("DefaultSceneView");
            PostProcessor postProcessor = sceneview.PostProcessor;

            if (postProcessor != null)
            {
                switch (_effectType)
                {
                    case ScreenEffectType.None:
                        break;

                    case ScreenEffectType.Saturation:
                        // A direct cast is used here, so the installed processor must be the
                        // BloomPostProcessor that SetEffectType puts in place.
                        BloomPostProcessor saturationPost = (BloomPostProcessor)postProcessor;
                        saturationPost.CombineMaterial.BaseSaturation = GetParameterValue();
                        break;

                    case ScreenEffectType.Bloom:
                        BloomPostProcessor bloomPost = (BloomPostProcessor)postProcessor;
                        bloomPost.CombineMaterial.BloomIntensity = GetParameterValue();
                        break;
                }
            }
        }

        private static Single GetParameterValue()
        {
            // The mapping is linear: for Bloom with current 0.5 the result is 0.5 + (10 - 0.5) *
            // 0.5 = 5.25, and for Saturation at 1 it is 3. Nothing here clamps the current value,
            // so values outside 0–1 extrapolate past the range.
            return PARAMETER_RANGE[(int)_effectType].X + (PARAMETER_RANGE[(int)_effectType].Y - PARAMETER_RANGE[(int)_effectType].X) * _parameterCurrent;
        }

        /// <summary>
        /// A rate of 0 freezes the easing, so only instant targets then change the effect.
        /// </summary>
        public static float ChangeRate
        {
            get { return _changeRate; }
            set { _changeRate = value; }
        }
    }
}
