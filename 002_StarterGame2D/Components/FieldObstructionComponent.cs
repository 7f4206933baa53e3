/*
 * Spawns a companion scene object on top of the owning 2D scene object when the component
 * registers. If a template is set, a clone of it is registered with the object database, placed at
 * the owner's position and put on the owner's layer plus a set offset. CopyTo carries the template
 * and offset over, so a copied component spawns its own companion when it registers. The tick
 * methods are empty and the component never adds itself to the tick list.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using Microsoft.Xna.Framework;

namespace StarterGame2D.Components
{
  [TorqueXmlSchemaType]
  public class FieldObstructionComponent : TorqueComponent, ITickObject
  {
    private T2DSceneObject _topObjectTemplate;
    /// <summary>
    /// Added to the owner's layer number: an owner on layer 5 with offset -1 puts the companion on
    /// layer 4.
    /// </summary>
    private int _topObjectLayerOffset;

    public T2DSceneObject SceneObject
    {
      get { return Owner as T2DSceneObject; }
    }

    public T2DSceneObject TopObjectTemplate
    {
      get { return _topObjectTemplate; }
      set { _topObjectTemplate = value; }
    }

    public int TopObjectLayerOffset
    {
      get { return _topObjectLayerOffset; }
      set { _topObjectLayerOffset = value; }
    }

    public virtual void ProcessTick(Move move, float dt)
    {
    }

    public virtual void InterpolateTick(float k)
    {
    }

    public override void CopyTo(TorqueComponent obj)
    {
      base.CopyTo(obj);
      // The target must be a FieldObstructionComponent; for any other type the as-cast gives null
      // and the next line throws NullReferenceException.
      FieldObstructionComponent fieldObstructionComp = obj as FieldObstructionComponent;
      fieldObstructionComp.TopObjectLayerOffset = this.TopObjectLayerOffset;
      fieldObstructionComp.TopObjectTemplate = this.TopObjectTemplate;

    }

    protected override bool _OnRegister(TorqueObject owner)
    {
      // Registration fails unless the owner is a T2DSceneObject, since SceneObject below depends
      // on that cast succeeding.
      if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
        return false;

      if (_topObjectTemplate != null)
      {
        // Cloning leaves the template itself untouched, so each registering owner gets its own
        // instance.
        T2DSceneObject topObject = (T2DSceneObject)_topObjectTemplate.Clone();

        TorqueObjectDatabase.Instance.Register(topObject);
        // Position and layer are copied once from the owner; nothing here moves the companion when
        // the owner moves later.
        topObject.Position = SceneObject.Position;
        topObject.Layer = SceneObject.Layer + _topObjectLayerOffset;
      }
      return true;
    }

    protected override void _OnUnregister()
    {
      base._OnUnregister();
    }

    protected override void _RegisterInterfaces(TorqueObject owner)
    {
      base._RegisterInterfaces(owner);
    }
  }
}
