// Stand-in for the Torque X engine (GarageGames), written from this game's callers: the object database,
// objects, their components and object types. Not the engine; only what the game calls.
using System;
using System.Collections.Generic;

using GarageGames.Torque.Sim;

namespace GarageGames.Torque.Core
{
    /// <summary>
    /// Marks a type or member as usable from level files; DefaultValue is the value a level gets by default.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class TorqueXmlSchemaType : Attribute
    {
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// A named object type. Types combine with +; each name gets its own bit of the mask.
    /// </summary>
    public class TorqueObjectType
    {
        internal TorqueObjectType(string name, ulong mask)
        {
            Name = name;
            _mask = mask;
        }

        public string Name { get; private set; }

        public static TorqueObjectType operator +(TorqueObjectType a, TorqueObjectType b)
        {
            if ((a._mask & b._mask) == b._mask)
            {
                return a;
            }
            string name = a.Name == "" ? b.Name : a.Name + "+" + b.Name;
            return new TorqueObjectType(name, a._mask | b._mask);
        }

        internal ulong _mask;
    }

    /// <summary>
    /// An object of the database, made of components.
    /// </summary>
    public class TorqueObject
    {
        public string Name { get; set; }

        public bool IsRegistered { get; internal set; }

        /// <summary>
        /// A template of a level: registered to be found by name and cloned; its components are not registered.
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Set to true to have the object unregistered at the end of the current tick.
        /// </summary>
        public bool MarkForDelete { get; set; }

        public TorqueComponentContainer Components
        {
            get { return _components; }
        }

        /// <summary>
        /// A copy of this object, unregistered, with a copy of each component made by the component's CopyTo.
        /// </summary>
        public virtual TorqueObject Clone()
        {
            TorqueObject obj = (TorqueObject)MemberwiseClone();
            obj.IsRegistered = false;
            obj.IsTemplate = false;
            obj.MarkForDelete = false;
            obj._components = new TorqueComponentContainer(obj);
            foreach (TorqueComponent component in _components._list)
            {
                TorqueComponent copy = (TorqueComponent)Activator.CreateInstance(component.GetType());
                component.CopyTo(copy);
                obj._components.AddComponent(copy);
            }
            return obj;
        }

        public TorqueObject()
        {
            _components = new TorqueComponentContainer(this);
        }

        private TorqueComponentContainer _components;
    }

    /// <summary>
    /// The components of an object.
    /// </summary>
    public class TorqueComponentContainer
    {
        internal TorqueComponentContainer(TorqueObject owner)
        {
            _owner = owner;
        }

        public T FindComponent<T>() where T : class
        {
            foreach (TorqueComponent component in _list)
            {
                T found = component as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void AddComponent(TorqueComponent component)
        {
            component._owner = _owner;
            _list.Add(component);
        }

        private TorqueObject _owner;
        internal List<TorqueComponent> _list = new List<TorqueComponent>();
    }

    /// <summary>
    /// A part of an object; told when its owner is registered and unregistered.
    /// </summary>
    public class TorqueComponent
    {
        public TorqueObject Owner
        {
            get { return _owner; }
        }

        public virtual void CopyTo(TorqueComponent obj)
        {
        }

        protected internal virtual bool _OnRegister(TorqueObject owner)
        {
            _owner = owner;
            return true;
        }

        protected internal virtual void _OnUnregister()
        {
        }

        protected internal virtual void _RegisterInterfaces(TorqueObject owner)
        {
        }

        internal TorqueObject _owner;
    }

    /// <summary>
    /// The registered objects, found by name or by type.
    /// </summary>
    public class TorqueObjectDatabase
    {
        public static TorqueObjectDatabase Instance
        {
            get { return _instance; }
        }

        public void Register(TorqueObject obj)
        {
            if (obj.IsRegistered)
            {
                return;
            }
            obj.IsRegistered = true;
            _objects.Add(obj);
            if (obj.IsTemplate)
            {
                return;
            }
            foreach (TorqueComponent component in obj.Components._list.ToArray())
            {
                component._OnRegister(obj);
                component._RegisterInterfaces(obj);
            }
        }

        public void Unregister(TorqueObject obj)
        {
            if (!obj.IsRegistered)
            {
                return;
            }
            foreach (TorqueComponent component in obj.IsTemplate ? new TorqueComponent[0] : obj.Components._list.ToArray())
            {
                component._OnUnregister();
            }
            _objects.Remove(obj);
            ProcessList.Instance._RemoveTickCallbacks(obj);
            obj.IsRegistered = false;
        }

        internal void _DeleteMarked()
        {
            foreach (TorqueObject obj in _objects.ToArray())
            {
                if (obj.MarkForDelete)
                {
                    Unregister(obj);
                }
            }
        }

        /// <summary>
        /// The first registered object with that name, or null.
        /// </summary>
        public TorqueObject FindObject(string name)
        {
            return FindObject<TorqueObject>(name);
        }

        public T FindObject<T>(string name) where T : class
        {
            foreach (TorqueObject obj in _objects)
            {
                if (obj.Name == name && obj is T)
                {
                    return obj as T;
                }
            }
            return null;
        }

        public List<T> FindObjects<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (TorqueObject obj in _objects)
            {
                if (obj is T)
                {
                    found.Add(obj as T);
                }
            }
            return found;
        }

        /// <summary>
        /// The object type of that name; the same name always gives the same type.
        /// </summary>
        public TorqueObjectType GetObjectType(string name)
        {
            TorqueObjectType type;
            if (!_types.TryGetValue(name, out type))
            {
                type = new TorqueObjectType(name, 1UL << _types.Count);
                _types.Add(name, type);
            }
            return type;
        }

        private static TorqueObjectDatabase _instance = new TorqueObjectDatabase();
        private List<TorqueObject> _objects = new List<TorqueObject>();
        private Dictionary<string, TorqueObjectType> _types = new Dictionary<string, TorqueObjectType>();
    }
}
