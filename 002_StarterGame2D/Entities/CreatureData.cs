#if WINDOWS_PHONE
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using ExtensionLib;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Util;
#else
using StarterGame2D;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using ExtensionLib.Utilities;
using Microsoft.Xna.Framework.Input;
using StarterGame2D.Sound;
using StarterGame2D.Utility;
using GarageGames.Torque.Sim; 
#endif

namespace StarterGame2D.Entities
{
    public class CreatureData
    {
        protected int                    _maxHP;
        protected int                    _maxMP;
        protected int                    _attack;
        protected int                    _defense;
        protected int                    _agility;
        protected string                 _name;
        protected int                    _XPValue;
        protected float                  _SpiceValue;
        protected string                 _avatarTemplateName;
        protected CreatureTypes          _type;
        protected SpiceTypes             _equippedSpice = SpiceTypes.MAX;
        protected ElementalAffinity      _baseAffinity;
        protected List<SpellData>        _inherentSpellList;

// --------------------------------------------------------------------------------
        public CreatureData(CreatureTypes type)
        {
            _type = type;
            _inherentSpellList = new List<SpellData>(16);
        }

// --------------------------------------------------------------------------------
// Accessors
// --------------------------------------------------------------------------------

        public string CreatureName
        {
            get { return _name; }
            set { _name = value; }
        }

        public virtual int MaxHP
        {
            get { return _maxHP; }
            set { _maxHP = value; }
        }

        public virtual int MaxMP
        {
            get { return _maxMP; }
            set { _maxMP = value; }
        }

        public virtual int Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        public virtual int Defense
        {
            get { return _defense; }
            set { _defense = value; }
        }

        public virtual int Agility
        {
            get { return _agility; }
            set { _agility = value; }
        }

        public ElementalAffinity BaseAffinity
        {
            get { return _baseAffinity; }
            set { _baseAffinity = value; }
        }

        public string AvatarTemplate
        {
            get { return _avatarTemplateName; }
            set { _avatarTemplateName = value; }
        }

        public CreatureTypes Type
        {
            get { return _type; }
        }

        public int XPValue
        {
            get { return _XPValue; }
            set { _XPValue = value; }
        }

        public float SpiceValue
        {
            get { return _SpiceValue; }
            set { _SpiceValue = value; }
        }

        public SpiceData EquippedSpice
        {
            get
            {
                if(_equippedSpice != SpiceTypes.MAX)
                {
                    return EntityDatabase.GetSpice(_equippedSpice);
                }
                return null;
            }
            set { if(value != null)
                {
                    _equippedSpice = value.Type;
                } 
                else
                {
                    _equippedSpice = SpiceTypes.MAX;

                } }
        }

        public List<SpellData> InherentSpellList
        {
            get { return _inherentSpellList; }
        }

// --------------------------------------------------------------------------------
// Stubs for Extension lib, Spice Wars creatures will extend on their own
// --------------------------------------------------------------------------------

        public virtual string GetDisplayName()
        {
            return _name;
        }

        public virtual StarterGame2D.Combat.CreatureInstance CreateCreatureInstance(StarterGame2D.Combat.CombatAllegiance allegiance)
        {
            return new StarterGame2D.Combat.CreatureInstance(allegiance, this);
        }

// --------------------------------------------------------------------------------
// Base Instantiation
// --------------------------------------------------------------------------------

        public static CreatureData Create(CreatureTypes type, 
                                                    string name,
                                                    int    maxHP,
                                                    int    maxMP,
                                                    int    attack,
                                                    int    defense,
                                                    int    agility,
                                                    ElementalAffinity affinity,
                                                    string             avatarTemplate,
                                                    int xpValue,
                                                    float spiceValue)
        {
            CreatureData ret = new CreatureData(type);
            SetCreatureValues(ref ret, name, maxHP, maxMP, attack, defense, agility, affinity, avatarTemplate, xpValue, spiceValue);
            return ret;
        }

        protected static void SetCreatureValues(ref CreatureData targetCreature,
                                                    string name ,
                                                    int    maxHP,
                                                    int    maxMP,
                                                    int    attack,
                                                    int    defense,
                                                    int    agility,
                                                    ElementalAffinity affinity,
                                                    string             avatarTemplate,
                                                    int xpValue,
                                                    float spiceValue)
        {
            targetCreature.CreatureName = name;
            targetCreature.MaxHP = maxHP;
            targetCreature.MaxMP = maxMP;
            targetCreature.Attack = attack;
            targetCreature.Defense = defense;
            targetCreature.Agility = agility;
            targetCreature.BaseAffinity = affinity;
            targetCreature.AvatarTemplate = avatarTemplate;
            targetCreature.XPValue = xpValue;
            targetCreature.SpiceValue = spiceValue;
        }

        public void AddToSpellList( SpellData spellData)
        {
            if (!_inherentSpellList.Contains(spellData))
            {
                _inherentSpellList.Add(spellData);
            }
        }

// --------------------------------------------------------------------------------

    }

//===================================================================================

}
