/*
 * Draws a line of text for a 2D scene object through a separate XNA game component instead of the
 * scene object's own rendering. Registration needs a T2DSceneObject owner. It joins the tick list,
 * builds the drawable through the overridable CreateDrawable and seeds it with every setting. It
 * then hides the scene object and adds the drawable to Game.Instance.Components; unregistration
 * removes and disposes it. Each tick pushes text, alignment, colors and the object's screen
 * position again, so those can change at run time, while FontPath, DropShadowOffset and Wrapped
 * are read only at registration.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.ComponentModel;
using ExtensionLib.Utilities;
using ExtensionLib.TextRendering;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class SpriteFontComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Owner cached as a scene object at registration and used for position and size; the
        /// SceneObject property instead casts Owner afresh on each access.
        /// </summary>
        private T2DSceneObject _sceneObject;

        protected SpriteFontDrawable _fontDrawable;
        private System.String _text;
        private System.String _fontPath;
        private Vector3 _color = Vector3.One;
        private System.Single _alpha = 1.0f;
        private System.Boolean _bWrapped;
        private SpriteFontDrawableAlignment _alignment = SpriteFontDrawableAlignment.Center;
        private Vector2 _dropShadowOffset = Vector2.Zero;
        private Vector3 _dropShadowColor = Vector3.One;
        private System.Single _dropShadowAlpha = 1.0f;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        [TorqueXmlSchemaType(DefaultValue = "Dummy Text")]
        public System.String Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "Fonts/TestFont")]
        public System.String FontPath
        {
            get { return _fontPath; }
            set { _fontPath = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1.0 1.0 1.0")]
        public Vector3 TextColor
        {
            get { return _color; }
            set { _color = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1.0")]
        public System.Single TextAlpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "false")]
        public System.Boolean Wrapped
        {
            get { return _bWrapped; }
            set { _bWrapped = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "Center")]
        public SpriteFontDrawableAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "0.0 0.0")]
        public Vector2 DropShadowOffset
        {
            get { return _dropShadowOffset; }
            set { _dropShadowOffset = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "0.0 0.0 0.0")]
        public Vector3 DropShadowColor
        {
            get { return _dropShadowColor; }
            set { _dropShadowColor = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1.0")]
        public System.Single DropShadowAlpha
        {
            get { return _dropShadowAlpha; }
            set { _dropShadowAlpha = value; }
        }

        #region ITickObject Implementation

        /// <summary>
        /// Subclasses overriding this should call the base, since after registration this is where
        /// the drawable's text, alignment, colors and position get refreshed.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            _fontDrawable.Text = _text;
            _fontDrawable.Alignment = _alignment;

            UpdateColor();

            SetPositionFromSceneObject();
        }

        public virtual void InterpolateTick(float k)
        {
        }

        #endregion

        #region TorqueObject Implementation

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            SpriteFontComponent component = obj as SpriteFontComponent;

            component.Text = Text;
            component.FontPath = FontPath;
            component.TextColor = TextColor;
            component.TextAlpha = TextAlpha;
            component.Wrapped = Wrapped;
            component.Alignment = Alignment;
            component.DropShadowColor = DropShadowColor;
            component.DropShadowOffset = DropShadowOffset;
            component.DropShadowAlpha = DropShadowAlpha;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (false == base._OnRegister(owner))
            {
                return false;
            }

            // Rejecting other owners here lets every later use of _sceneObject assume a
            // T2DSceneObject.
            if (!(owner is T2DSceneObject))
            {
                return false;
            }

            ProcessList.Instance.AddTickCallback(Owner, this);

            _sceneObject = owner as T2DSceneObject;

            // Built through CreateDrawable so a subclass can supply its own SpriteFontDrawable
            // type; all settings are copied in before the drawable joins the game components.
            _fontDrawable = CreateDrawable(Game.Instance);
            _fontDrawable.Text = _text;
            _fontDrawable.FontPath = _fontPath;
            _fontDrawable.Alignment = _alignment;
            _fontDrawable.DropShadowOffset = _dropShadowOffset;

            UpdateColor();

            // When Wrapped is set, the object's width is truncated to an int (a Size.X of 120.7
            // gives 120); otherwise 0 is passed.
            _fontDrawable.WrapWidth = _bWrapped ? (int) _sceneObject.Size.X : 0;

            // The owner's own rendering is hidden so only the text drawable shows.
            _sceneObject.Visible = false;

            SetPositionFromSceneObject();

            Game.Instance.Components.Add(_fontDrawable);

            return true;
        }

        protected override void _OnUnregister()
        {
            // The drawable leaves the game's component collection before it is disposed, so the
            // game no longer updates or draws it.
            Game.Instance.Components.Remove(_fontDrawable);

            _fontDrawable.Dispose();

            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        #endregion

        /// <summary>
        /// Colors are kept as 0–1 RGB vectors with a separate 0–1 alpha. Alpha is scaled to a byte
        /// with truncation, so 1.0 gives 255 and 0.5 gives 127.
        /// </summary>
        private void UpdateColor()
        {
            Color textColor = new Color(_color);
            textColor.A = (byte) (255.0f * _alpha);
            _fontDrawable.Color = textColor;

            Color dropShadowColor = new Color(_dropShadowColor);
            dropShadowColor.A = (byte) (255.0f * _dropShadowAlpha);
            _fontDrawable.DropShadowColor = dropShadowColor;
        }

        private void SetPositionFromSceneObject()
        {

            // The camera of a sceneview whose render mask is named "dialog" takes priority; the
            // object registered as "Camera" is used only when no such sceneview is found.
            List<GUISceneview> foundSceneviews = TorqueObjectDatabase.Instance.FindObjects<GUISceneview>();
            T2DSceneCamera foundCamera = (T2DSceneCamera)TorqueObjectDatabase.Instance.FindObject("Camera");
            foreach (GUISceneview sceneView in foundSceneviews)
            {
                if (sceneView.RenderMask.Name == "dialog")
                {
                    foundCamera = (T2DSceneCamera)sceneView.Camera;
                    break;
                }
            }

            // Linear map from the camera's visible world rectangle to canvas pixels. With SceneMin
            // (-50,-37.5), SceneMax (50,37.5) and an 800x600 canvas, an object at (0,0) lands at
            // (400,300).
            _fontDrawable.Position = (_sceneObject.Position - foundCamera.SceneMin) / (foundCamera.SceneMax - foundCamera.SceneMin) * new Vector2(GUICanvas.Instance.Size.X, GUICanvas.Instance.Size.Y);
        }

        protected virtual SpriteFontDrawable CreateDrawable(Game gameInstance)
        {
            return new SpriteFontDrawable(gameInstance);
        }
    }
}
