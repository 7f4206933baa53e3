/*
 * Screen helpers: corner positions of a 1280 by 720 view centered on the origin, a reset that
 * points the default scene view back at the main camera, and a switch that turns on color blending
 * for a sprite's material.
 */
using System.Collections.Generic;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Materials;

namespace StarterGame2D.Utility
{
    public class SpiceHelper
    {
        private const float SCREEN_WIDTH = 1280.0f;
        private const float SCREEN_HEIGHT = 720.0f;

        public static Vector2 UpperLeftCorner
        {
            get
            {
                // Half the screen size out from the center, here (-640, -360).
                return new Vector2(-SCREEN_WIDTH / 2, -SCREEN_HEIGHT / 2);
            }
        }
        public static Vector2 UpperRightCorner
        {
            get
            {
                return new Vector2(SCREEN_WIDTH / 2, -SCREEN_HEIGHT / 2);
            }
        }
        public static Vector2 LowerLeftCorner
        {
            get
            {
                return  new Vector2(-SCREEN_WIDTH / 2, SCREEN_HEIGHT / 2);
            }
        }
        public static Vector2 LowerRightCorner
        {
            get
            {
                return new Vector2(SCREEN_WIDTH / 2, SCREEN_HEIGHT / 2);
            }
        }
        public static void RestoreCameraSettings()
        {
            List<T2DSceneCamera> cameraList = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>();
            T2DSceneCamera mainCamera = cameraList[0];

            mainCamera.FarDistance = 10000.0f;
            mainCamera.Position = Vector2.Zero;

            GUISceneview mainView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("DefaultSceneView");

            TorqueObjectType dialogType = TorqueObjectDatabase.Instance.GetObjectType("dialog");
            // Adds the dialog object type to the view's no-render mask, so this view does not draw
            // dialog objects.
            mainView.NoRenderMask += dialogType;
            mainView.Camera = mainCamera;

            GUICanvas.Instance.SetContentControl(mainView);
            // Runs after the camera has been reset and bound, so the transition adjusts to the
            // camera's new position.
            ScreenEffects.FullScreenTransition.UpdateCameraAdjust();
        }

        public static void MakeSpriteColorBlended(T2DStaticSprite staticSprite)
        {
            SimpleMaterial spriteMaterial = staticSprite.Material as SimpleMaterial;
            // The material is taken with as, so a sprite whose material is not a SimpleMaterial
            // causes a NullReferenceException here.
            spriteMaterial.IsColorBlended = true;
        }
    }
}
