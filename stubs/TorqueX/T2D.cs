// Stand-in for the Torque X engine (GarageGames), written from this game's callers: 2D scene objects, sprites,
// cameras and the collision names. Objects move by their velocity and follow their mount each tick; nothing is
// rendered and collisions are not detected. Not the engine.
using Microsoft.Xna.Framework;

using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;

namespace GarageGames.Torque.T2D
{
    public class T2DPhysicsComponent
    {
        /// <summary>
        /// Units per second, added to the owner's position each tick.
        /// </summary>
        public Vector2 Velocity { get; set; }
    }

    /// <summary>
    /// An object of the 2D scene.
    /// </summary>
    public class T2DSceneObject : TorqueObject
    {
        public Vector2 Position { get; set; }
        public Vector2 Size { get; set; }
        public float Rotation { get; set; }
        public bool Visible { get; set; } = true;
        public float VisibilityLevel { get; set; } = 1.0f;
        public int Layer { get; set; }
        public bool CollisionsEnabled { get; set; } = true;
        public TorqueObjectType ObjectType { get; set; } = new TorqueObjectType("", 0);

        public T2DPhysicsComponent Physics
        {
            get { return _physics; }
        }

        /// <summary>
        /// Keeps this object on the parent: at the parent's position plus offset times half the parent's size.
        /// </summary>
        public void Mount(T2DSceneObject parent, string linkPoint, Vector2 offset, float rotation, bool ownedByMount)
        {
            _mountParent = parent;
            _mountOffset = offset;
            _UpdateMount();
        }

        public void Mount(T2DSceneObject parent, string linkPoint, bool ownedByMount)
        {
            Mount(parent, linkPoint, Vector2.Zero, 0.0f, ownedByMount);
        }

        public override TorqueObject Clone()
        {
            T2DSceneObject obj = (T2DSceneObject)base.Clone();
            obj._physics = new T2DPhysicsComponent();
            obj._physics.Velocity = _physics.Velocity;
            return obj;
        }

        internal virtual void _UpdateScene(float dt)
        {
            Position += _physics.Velocity * dt;
        }

        internal void _UpdateMount()
        {
            // an object leaves its mount once the mount is no longer registered
            if (_mountParent != null && !_mountParent.IsRegistered)
            {
                _mountParent = null;
            }
            if (_mountParent != null)
            {
                Position = _mountParent.Position + _mountOffset * _mountParent.Size * 0.5f;
            }
        }

        private T2DPhysicsComponent _physics = new T2DPhysicsComponent();
        private T2DSceneObject _mountParent;
        private Vector2 _mountOffset;
    }

    public class T2DStaticSprite : T2DSceneObject
    {
        public SimpleMaterial Material { get; set; } = new SimpleMaterial();
        public int MaterialRegionIndex { get; set; }
    }

    /// <summary>
    /// An animation; the stand-in plays it for AnimationDuration seconds.
    /// </summary>
    public class T2DAnimationData
    {
        public float AnimationDuration { get; set; } = 1.0f;
    }

    public class T2DAnimatedSprite : T2DSceneObject
    {
        public T2DAnimationData AnimationData
        {
            get { return _animationData; }
        }

        /// <summary>
        /// True until the animation played has run for its duration.
        /// </summary>
        public bool IsAnimationPlaying
        {
            get { return _animationData != null && _animationTime < _animationData.AnimationDuration; }
        }

        public void PlayAnimation(T2DAnimationData animation)
        {
            _animationData = animation;
            _animationTime = 0.0f;
            _animationFrame = 0;
        }

        public void SetAnimationFrame(uint frame)
        {
            _animationFrame = frame;
        }

        internal override void _UpdateScene(float dt)
        {
            base._UpdateScene(dt);
            _animationTime += dt;
        }

        private T2DAnimationData _animationData;
        private float _animationTime;
        private uint _animationFrame;
    }

    public class T2DParticleEffect : T2DSceneObject
    {
        public bool IsEffectPlaying
        {
            get { return _playing; }
        }

        public void PlayEffect(bool killEffectOnComplete)
        {
            _playing = true;
        }

        public void StopEffect(bool killEffect)
        {
            _playing = false;
        }

        private bool _playing;
    }

    /// <summary>
    /// A camera showing a 1280x720 area of the scene centred on its position.
    /// </summary>
    public class T2DSceneCamera : T2DSceneObject
    {
        public float FarDistance { get; set; }

        public Vector2 SceneMin
        {
            get { return Position - new Vector2(640.0f, 360.0f); }
        }

        public Vector2 SceneMax
        {
            get { return Position + new Vector2(640.0f, 360.0f); }
        }
    }

    /// <summary>
    /// A component whose owner's tick callbacks get player one's Move.
    /// </summary>
    public class T2DControlComponent : TorqueComponent
    {
    }

    public struct T2DCollisionInfo
    {
    }

    public class T2DCollisionMaterial
    {
    }

    public delegate void T2DResolveCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, ref T2DCollisionInfo info);

    public delegate void T2DOnCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info,
        ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial);
}
