using System;
using System.Collections.Generic;
using System.Linq;

using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ExtensionLib.Utilities;

using StarterGame2D.Combat.Actions;
using StarterGame2D.Combat.StatusEffects;
using StarterGame2D.Components;
using StarterGame2D.Utility;
using StarterGame2D.Entities;

namespace StarterGame2D.Combat
    {
    /// <summary>
    /// An instance of a creature in combat, with its current battle state.
    /// </summary>
    public class CreatureInstance
        {
        protected bool _decidedOnAction;
        float _tempDecisionTimer;                       // stand-in for player decision-making
        CombatAllegiance _allegiance;
        protected List<CreatureInstance> _allyList;     // list of this creature's allies in battle
        protected List<CreatureInstance> _enemyList;    // list of this creature's enemies in battle
        protected CombatAction _currentAction;          // the action the creature is going to carry out
        int _currentHP;
        int _currentMP;
        int _currentInitiative;
        List<StatusEffect> _statusEffects;              // a list of this creature's current status effects
        int _attackBonus;                               // status effect bonus to attack (could be pos. or neg.)
        int _defenseBonus;                              // status effect bonus to defense (could be pos. or neg.)

        // spells this creature can currently cast (depends on equipped spice)
        // this is a temp list, so we don't have to edit the Creature asset!
        List<SpellData> _currentSpellList;

        // the CreatureData instance that describes this creature's baseline stats
        // it could be said that this is the creature instance's "brain"
        readonly CreatureData _creatureData;

        // the creature's avatar and associated components
        T2DSceneObject _creatureAvatar;
        CombatAvatarComponent _avatarComponent;
        BattleMeterComponent _hpMeterComponent;
        BattleMeterComponent _mpMeterComponent;
        const string HP_METER_NAME = "hpMeterBase";
        const string MP_METER_NAME = "mpMeterBase";

        /// <summary>
        /// Constructor. Call this from within the derived classes.
        /// </summary>
        public CreatureInstance(CombatAllegiance allegiance, CreatureData creatureData)
            {
            // No avatar or meters exist yet. The HP and MP setters and the avatar members need
            // PrepareForBattle to have run first.
            _creatureData = creatureData;
            _allegiance = allegiance;
            _currentAction = null;

            // setup list of status effects
            _statusEffects = new List<StatusEffect>(16);
            }

        /// <summary>
        /// The creature's current health points.
        /// </summary>
        public int HP
            {
            set
                {
                // Needs the HP meter from _InitializeAvatarTemplate. Only the upper bound is
                // clamped, so zero or negative values are stored as given and make IsAlive false.
                // The meter receives the ratio; for example, 30 of 120 HP sends 0.25.
                _currentHP = value;
                if (_currentHP >= MaxHP)
                    {
                    _currentHP = MaxHP;
                    }
                // also update the HP meter
                _hpMeterComponent.SetTargetValue((float)_currentHP / MaxHP);
                }
            get { return _currentHP; }
            }

        /// <summary>
        /// The creature's maximum health points.
        /// </summary>
        public int MaxHP
            {
            get { return _creatureData.MaxHP; }
            }

        /// <summary>
        /// The creature's current magic points.
        /// </summary>
        public int MP
            {
            set
                {
                // Same rules as HP: the value is capped at MaxMP only, and it needs the MP meter.
                // For example, 15 of 60 MP sends 0.25.
                _currentMP = value;
                if (_currentMP >= MaxMP)
                    {
                    _currentMP = MaxMP;
                    }
                // also update the MP meter
                _mpMeterComponent.SetTargetValue((float)_currentMP / MaxMP);
                }
            get { return _currentMP; }
            }

        /// <summary>
        /// The creature's maximum magic points.
        /// </summary>
        public int MaxMP
            {
            get { return _creatureData.MaxMP; }
            }

        /// <summary>
        /// the value used to determine which creature acts in what order.
        /// includes the creature's inherent agility and the random "d20" equivalent
        /// </summary>
        public int Initiative
            {
            // A dead creature always reads -1, and any write to it stores -1.
            set { _currentInitiative = IsAlive ? value : -1; }
            get 
                {
                if (!IsAlive)
                    {
                    return -1; 
                    }
                return _currentInitiative;
                }
            }

        /// <summary>
        /// the calculated attack rating (raw attack + bonus)
        /// </summary>
        public int Attack
            {
            get { return RawAttack + AttackBonus; }
            }

        /// <summary>
        /// the raw attack statistic from the CreatureData instance
        /// </summary>
        public int RawAttack
            {
            get { return _creatureData.Attack; }
            }
        
        /// <summary>
        /// the attack bonus set by applied status effects
        /// </summary>
        public int AttackBonus
            {
            set { _attackBonus = value; }
            get { return _attackBonus; }
            }

        /// <summary>
        /// the calculated defense rating (raw defense + bonus)
        /// </summary>
        public int Defense
            {
            get { return RawDefense + DefenseBonus; }
            }

        /// <summary>
        /// the raw defense statistic from the CreatureData instance
        /// </summary>
        public int RawDefense
            {
            get { return _creatureData.Defense; }
            }

        /// <summary>
        /// the defense bonus set by applied status effects
        /// </summary>
        public int DefenseBonus
            {
            set { _defenseBonus = value; }
            get { return _defenseBonus; }
            }

        /// <summary>
        /// the creature's agility
        /// </summary>
        public int Agility
            {
            get { return _creatureData.Agility; }
            }

        /// <summary>
        /// the creature's display name in the current language
        /// </summary>
        public string DisplayName
            {
            get { return _creatureData.GetDisplayName(); }
            }

        public int XPValue
            {
            get { return _creatureData.XPValue; }
            }

        public float SpiceValue
            {
            get { return _creatureData.SpiceValue; }
            }

        public CreatureTypes CreatureType
            {
            get { return _creatureData.Type; }
            }

        /// <summary>
        /// returns whether the creature is still alive or not
        /// </summary>
        public bool IsAlive
            {
            // Reads the HP property, so a negative HP also counts as dead.
            get { return HP > 0; }
            }

        /// <summary>
        /// the team to which this character belongs for combat
        /// </summary>
        public CombatAllegiance Allegiance
            {
            get { return _allegiance; }
            }

        /// <summary>
        /// the team opposing this character in combat
        /// </summary>
        public CombatAllegiance EnemyAllegiance
            {
            // Any allegiance other than Player maps to Player.
            get { return _allegiance == CombatAllegiance.Player ? CombatAllegiance.Monster : CombatAllegiance.Player; }
            }

        /// <summary>
        /// gets the creature's affinity, either naturally or from equipped spice
        /// </summary>
        public ElementalAffinity Affinity
            {
            get 
                {
                if (_creatureData.EquippedSpice != null)
                    {
                    return _creatureData.EquippedSpice.Affinity;
                    }
                return _creatureData.BaseAffinity;
                }
            }

        /// <summary>
        /// Null until UpdateSpellList runs. NoSpellsAtAll and every spell check depend on it being
        /// set.
        /// </summary>
        public List<SpellData> SpellList
            {
            get { return _currentSpellList; }
            }

        public bool NoSpellsAtAll()
            {
            return SpellList.Count == 0;
            }

        /// <summary>
        /// Returns true as soon as one spell's MP cost fits the current MP. Healing spells count
        /// here too.
        /// </summary>
        public bool HasCastableSpells()
            { 
            foreach (SpellData spell in SpellList)
                {
                if (spell.MPCost <= MP)
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Prepares this creature for combat by setting starting stats.
        /// </summary>
        public void PrepareForBattle()
            {
            // compile a list of spells currently available to this creature
            UpdateSpellList();

            // start off fully healed, and reset MP
            _currentHP = MaxHP;
            // HP and MP are written through the fields, not the properties, because the meters
            // only come into being in _InitializeAvatarTemplate below. That method starts the
            // meters full and empty to match.
            _currentMP = 0;
            _currentInitiative = 0;

            // set up battle avatar
            _InitializeAvatarTemplate(_creatureData.AvatarTemplate);

            // clear status effects
            _ResetStatBonuses();
            }

        /// <summary>
        /// Determines initiative for the combat round.
        /// </summary>
        public void DetermineInitiative()
            {
            // Goes through the setter, so a dead creature stores -1 whatever it rolls.
            Initiative = CombatEngine.InitiativeRoll + Agility;
            }

        /// <summary>
        /// Prepares the character for the next turn by incrementing MP via magic recovery.
        /// Also decrements status effect durations.
        /// </summary>
        public void PrepareForTurn()
            {
            // The cast truncates. For example, a recovery of 0.15 with MaxMP 50 gives 7, not 7.5.
            // The MP setter then caps the total at MaxMP.
            MP += (int)(CombatEngine.MagicRecovery * MaxMP);

            // Durations only drop here. Expired effects are removed in ProcessStatusEffects.
            foreach (StatusEffect statusEffect in _statusEffects)
                {
                statusEffect.DecrementDuration();
                }
            }

        /// <summary>
        /// Lets the creature know that it has action choices to make.
        /// </summary>
        /// <param name="allyList">A list of this creature's allies</param>
        /// <param name="enemyList">A list of this creature's enemies</param>
        public virtual void PromptForAction(List<CreatureInstance> allyList, List<CreatureInstance> enemyList)
            {
            _PromptForActionCommon(allyList, enemyList);
            // The common setup clears the previous action, so ExecuteAction needs a fresh decision
            // after each prompt.
            _tempDecisionTimer = 1.5f;                      // AI, fake some thinking time before deciding
            }

        protected void _PromptForActionCommon(List<CreatureInstance> allyList, List<CreatureInstance> enemyList)
            {
            _decidedOnAction = false;
            _allyList = allyList;
            _enemyList = enemyList;
            _currentAction = null;
            }

        /// <summary>
        /// For the AI, this doesn't do much. It just counts down a timer to fake some thinking.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public virtual void UpdateDecision(GameTime gameTime)
            {
            // Once the timer reaches zero, every further call picks an action again and replaces
            // the previous choice.
            _tempDecisionTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_tempDecisionTimer <= 0.0f)
                {
                _DetermineAction();
                _decidedOnAction = true;
                }
            }

        /// <summary>
        /// Gets a value indicating whether the creature has made an action decision.
        /// </summary>
        /// <returns></returns>
        public virtual bool DecidedOnAction()
            {
            return _decidedOnAction;
            }

        /// <summary>
        /// Causes the creature instance to execute its currently-chosen action.
        /// </summary>
        public virtual void ExecuteAction()
            {
            // Needs a decided action, because _currentAction is null between a prompt and the
            // decision. The initiative cost goes through the setter, so a creature that is dead by
            // this point stores -1.
            _currentAction.Apply();
            Initiative -= CombatEngine.ActionCost;
            }    

        /// <summary>
        /// add a status effect to this creature's list of current effects
        /// </summary>
        public void AddStatusEffect(StatusEffect effect)
            {
            // Duplicates are not checked, so the same effect added twice is applied twice per
            // pass.
            _statusEffects.Add(effect);
            }

        /// <summary>
        /// Loops through all active status effects, applying them and also ridding the creature
        /// of ones that have expired.
        /// </summary>
        public void ProcessStatusEffects()
            {
            // restore stats to baseline
            _ResetStatBonuses();

            // hang on to a list of status effects with an expired duration
            List<StatusEffect> expired = new List<StatusEffect>(4);

            // process all current status effects
            foreach (StatusEffect statusEffect in _statusEffects)
                {
                // apply it
                statusEffect.Apply();

                // if it's expired, kill it
                if (statusEffect.Expired)
                    {
                    // not in list, add to the list
                    expired.Add(statusEffect);
                    }
                }

            // go through expired list and remove each from the creature
            foreach (StatusEffect statusEffect in expired)
                {
                // Bonuses were reset before the loop, so each pass rebuilds them only from the
                // effects still listed. Removal happens in this second loop because changing
                // _statusEffects inside its own foreach throws InvalidOperationException. An
                // effect found expired has still been applied once on this pass.
                _statusEffects.Remove(statusEffect);
                }
            }

        /// <summary>
        /// Gets the creature's avatar position
        /// </summary>
        /// <value>The avatar position.</value>
        public Vector2 AvatarPosition
            {
                get
                {
                // Needs an avatar, which is never created for an empty template name.
                return _creatureAvatar.Position;
                }
            }

        /// <summary>
        /// Gets the avatar sprite size
        /// </summary>
        /// <value>The size of the avatar.</value>
        public Vector2 AvatarSize
            {
            get
                {
                // Reports the avatar component's BaseSize, not the scene object's size.
                return _avatarComponent.BaseSize;
                }
            }

        /// <summary>
        /// Sets the avatar position.
        /// </summary>
        /// <param name="position">The position for the avatar</param>
        public void SetAvatarPosition(Vector2 position)
            {
            _creatureAvatar.Position = position;
            }

        /// <summary>
        /// cause the creature avatar to play its attack animation
        /// </summary>
        public void PlayAttackAnimation()
            {
            // These play methods skip when there is no avatar component, so they tolerate an empty
            // template name.
            if (_avatarComponent != null)
                {
                _avatarComponent.PerformAttack();
                }
            }

        /// <summary>
        /// cause the creature avatar to play its magic animation
        /// </summary>
        public void PlayMagicAnimation()
            {
            if (_avatarComponent != null)
                {
                _avatarComponent.PerformMagic();
                }
            }

        /// <summary>
        /// cause the creature avatar to play its defense animation
        /// </summary>
        public void PlayDefenseAnimation()
            {
            if (_avatarComponent != null)
                {
                _avatarComponent.PerformMagic();
                }
            }

        /// <summary>
        /// cause the creature avatar to play its "damaged" animation
        /// </summary>
        public void PlayDamagedAnimation()
            {
            if (_avatarComponent != null)
                {
                _avatarComponent.TakeDamage();
                }
            }

        /// <summary>
        /// Causes the creature avatar to play its "defeated" animation.
        /// </summary>
        public void PlayDeathAnimation()
            {
            if (_avatarComponent != null)
                {
                _avatarComponent.Defeated();
                }
            }

        /// <summary>
        /// Causes the creature avatar to play a particle effect with the given name.
        /// </summary>
        /// <param name="effectName">the name of the particle effect to play</param>
        public void PlayEffect(string effectName)
            {
            // An empty name plays nothing. Any other name must match a registered particle effect,
            // which is moved and played in place rather than cloned.
            if (effectName != "")
                {
                // find the particle effect
                T2DParticleEffect particleEffect = TorqueObjectDatabase.Instance.FindObject<T2DParticleEffect>(effectName);

                // move it to this avatar's position
                particleEffect.Position = _creatureAvatar.Position;

                // run effect
                particleEffect.PlayEffect(true);
                }
            }

        //=====================================================================
        // ai methods
        //=====================================================================
        /// <summary>
        /// determines the action for the monster instance to directly execute (computer-controlled)
        /// </summary>
        void _DetermineAction()
            {
            // Checks run in priority order and stop at the first non-null action: heal self, heal
            // an ally, strongest attack spell, any castable attack spell, then a plain attack. The
            // last step always returns an action, so _currentAction is never left null here.
            CombatAction actionToAttempt;

            // if we're sadly low on health, there is a good chance we'll try 
            // to heal ourselves before we do anything else
            actionToAttempt = _HealSelfCheck();

            // if we weren't even trying to heal ourselves, how about an ally?
            if (actionToAttempt == null)
                {
                actionToAttempt = _HealAllyCheck();
                }

            // if we weren't even trying to heal an ally, try our most powerful attack spell
            if (actionToAttempt == null)
                {
                actionToAttempt = _MostPowerfulAttackCheck();
                }

            // not trying to dish out our most powerful attack spell? try any attack spell we can muster
            if (actionToAttempt == null)
                {
                actionToAttempt = _OpportunisticMagicAttackCheck();
                }

            // still nothing? fall back to straight attack
            if (actionToAttempt == null)
                {
                actionToAttempt = _StrikeRandomEnemy();
                }

            // set the action we're going to carry out
            _currentAction = actionToAttempt;
            }

        /// <summary>
        /// determines the healing action this creature is going to use, if any, to heal itself
        /// </summary>
        CombatAction _HealSelfCheck()
            {
            // clear out the action - if we end up not healing ourselves, this will allow us to 
            // check another course of action from the calling function
            CombatAction actionToAttempt = null;

            // first, let's check if we're healthy already...
            // let's give a 30% threshold before we try healing ourselves
            if (HP < (MaxHP * 0.3f))
                {
                // let's make sure we have enough MP for a healing spell
                if (_HasCastableHealingSpell() && ExtensionLib.Utilities.RandomNumber.GetInt(100) >= 50)
                    {
                    // get our most powerful healing spell
                    SpellData healingSpell = _GetMostPowerfulCastableHealingSpell();

                    // set the action to be the healing spell's action
                    actionToAttempt = healingSpell.GetActionInstance();
                    // With MaxHP 100, this branch is only reached at HP 29 or less. The random
                    // draw is only taken once a healing spell is castable. The spell cannot be
                    // null, because _HasCastableHealingSpell passed with the same MP and healing
                    // tests.
                    actionToAttempt.Instigator = this;
                    actionToAttempt.Target = this;
                    }
                }
            return actionToAttempt;
            }

        /// <summary>
        /// Determines the healing action this creature is going to use, if any, to heal an ally.
        /// </summary>
        CombatAction _HealAllyCheck()
            {
            // clear out the action - if we end up not healing an ally, this will allow us to 
            // check another course of action from the calling function
            CombatAction actionToAttempt = null;

            // let's make sure we have enough MP for a healing spell
            if (_HasCastableHealingSpell())
                {
                // Only the first ally under 30% of its own MaxHP is chosen, in list order. The
                // random draw happens only after one is found. If the ally list holds this
                // creature, it can be picked here as well.
                CreatureInstance allyNeedingHealing = null;

                // check all allies to see if anyone needs help (let's just get the first one that needs healing)
                foreach (CreatureInstance ally in _allyList)
                    {
                    // let's give it a 30% threshold before we try healing an ally
                    if (ally.HP < (ally.MaxHP * 0.3f))
                        {
                        allyNeedingHealing = ally;
                        break;
                        }
                    }

                // if we found someone, set the healing action
                if (allyNeedingHealing != null && ExtensionLib.Utilities.RandomNumber.GetInt(100) >= 50)
                    {
                    // get our most powerful healing spell
                    SpellData healingSpell = _GetMostPowerfulCastableHealingSpell();

                    // set the action to be the healing spell's action
                    actionToAttempt = healingSpell.GetActionInstance();
                    actionToAttempt.Instigator = this;
                    // Uses the costliest castable healing spell, which the earlier check
                    // guarantees exists.
                    actionToAttempt.Target = allyNeedingHealing;
                    }
                }
            return actionToAttempt;
            }

        /// <summary>
        /// determines whether a monster is going to cast its most powerful attack spell
        /// </summary>
        /// <returns>the attack action to execute</returns>
        CombatAction _MostPowerfulAttackCheck()
            {
            // get our most powerful attack spell
            SpellData attackSpell = _GetMostPowerfulAttackSpell();

            // if one exists and we have the MP to cast it, set the attack
            if (attackSpell != null && attackSpell.MPCost <= MP)
                {
                CombatAction actionToAttempt = attackSpell.GetActionInstance();
                actionToAttempt.Instigator = this;
                // The strongest spell is chosen by Intensity without regard to MP. If it is
                // unaffordable, this step returns null even when a weaker spell fits, and the next
                // check gets its turn.
                actionToAttempt.Target = _GetRandomEnemy();

                return actionToAttempt;
                }
            return null;
            }

        /// <summary>
        /// Picks one affordable attack spell at random, then goes ahead only when GetInt(100)
        /// returns 50 or more.
        /// </summary>
        CombatAction _OpportunisticMagicAttackCheck()
            {
            // get an attack spell that we can realistically cast
            SpellData attackSpell = _GetACastableAttackSpell();

            // if one exists, give the 50/50 suck it and go for the whole sha bang
            if (attackSpell != null && RandomNumber.GetInt(100) >= 50)
                {
                CombatAction actionToAttempt = attackSpell.GetActionInstance();
                actionToAttempt.Instigator = this;
                actionToAttempt.Target = _GetRandomEnemy();

                return actionToAttempt;
                }
            return null;
            }

        /// <summary>
        /// have the creature use a basic action on a random, living enemy
        /// </summary>
        /// <returns>the action to apply</returns>
        CombatAction _StrikeRandomEnemy()
            {
            // get a basic attack action
            CombatAction actionToAttempt = new AttackAction();

            // default to offensive action
            actionToAttempt.Instigator = this;
            // A basic attack has no MP check, so this step always yields an action.
            actionToAttempt.Target = _GetRandomEnemy();

            return actionToAttempt;
            }

        bool _HasCastableHealingSpell()
            {
            foreach (SpellData spell in SpellList)
                {
                if (spell.MPCost <= MP && spell.IsHealingSpell)
                    {
                    return true;
                    }
                    
                }
            return false;
            }

        /// <summary>
        /// Here "power" is MPCost, not Intensity. Starting at -1 lets a zero-cost spell qualify,
        /// and the strict greater-than keeps the first of equal-cost spells. Returns null when
        /// nothing fits.
        /// </summary>
        SpellData _GetMostPowerfulCastableHealingSpell()
            {
            // start by assuming we don't have a healing spell we can cast
            // if we fail all the checks here, we'll be safe to return null! :)
            SpellData healingSpell = null;

            // we'll start by pegging "power" below 0 and linearly increasing 
            // it after each iteration through the spells checked
            int power = -1;

            // loop through all our spells
            foreach (SpellData spell in SpellList)
                {
                // is this a healing spell we can cast? (also check power level)
                if (spell.MPCost <= MP && spell.IsHealingSpell && spell.MPCost > power)
                    {
                    // set the "most powerful" variable to what we'll use
                    // to decide our action at the end of the function
                    power = spell.MPCost;
                    healingSpell = spell;
                    }
                }
            return healingSpell;
            }

        SpellData _GetACastableAttackSpell()
            {
            List<SpellData> candidates = new List<SpellData>(SpellList.Count);

            // loop through all our casteable spells
            foreach (SpellData spell in SpellList)
                {
                // is this an attack spell we can cast?
                if (spell.MPCost <= MP && !spell.IsHealingSpell)
                    {
                    candidates.Add(spell);
                    }
                }

            if (candidates.Count > 0)
                {
                return candidates[RandomNumber.GetInt(candidates.Count)];
                }

            return null;
            }

        /// <summary>
        /// Ignores MP cost, and ties on Intensity are picked from at random. For example,
        /// intensities 3, 5 and 5 leave the two 5s as candidates. Because power starts at 0,
        /// zero-Intensity spells join as ties while negative ones never qualify. Returns null when
        /// there are no attack spells.
        /// </summary>
        SpellData _GetMostPowerfulAttackSpell()
            {
            List<SpellData> candidates = new List<SpellData>(SpellList.Count);

            float power = 0;

            // loop through all our spells
            foreach (SpellData spell in SpellList)
                {
                // is this an attack spell?
                if (!spell.IsHealingSpell)
                    {
                    if (spell.Intensity > power)
                        {
                        candidates.Clear();
                        candidates.Add(spell);
                        power = spell.Intensity;
                        }
                    else if (spell.Intensity == power)
                        {
                        candidates.Add(spell);
                        }
                    }
                }

            if (candidates.Count > 0)
                {
                return candidates[RandomNumber.GetInt(candidates.Count)];
                }

            return null;
            }

        /// <summary>
        /// Requires at least one living enemy in _enemyList. With none, candidates is empty and
        /// indexing it throws.
        /// </summary>
        CreatureInstance _GetRandomEnemy()
            {
            List<CreatureInstance> candidates = new List<CreatureInstance>(_enemyList.Count);

            // select an enemy to attack
            foreach (CreatureInstance instance in _enemyList)
                {
                // make sure the enemy is alive
                if (instance.IsAlive)
                    {
                    candidates.Add(instance);
                    }
                }

            return candidates[RandomNumber.GetInt(candidates.Count)];
            }

        //=====================================================================
        // avatar template method
        //=====================================================================
        /// <summary>
        /// Sets up this instance with a cloned avatar instance as defined by 
        /// template name provided by the creature's data.
        /// </summary>
        /// <param name="templateName">data template of the avatar</param>
        public void _InitializeAvatarTemplate(string templateName)
            {
            // if there is a template to use...
            if (templateName != "")
                {
                // find the template and clone it
                T2DSceneObject creatureAvatarTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(templateName);
                // The template must be registered under templateName. Each creature gets its own
                // clone as its avatar. Its position is set after registering, and the far-off
                // value keeps it out of view until CombatUI places it.
                _creatureAvatar = (T2DSceneObject)creatureAvatarTemplate.Clone();

                // get the avatar component
                _avatarComponent = _creatureAvatar.Components.FindComponent<CombatAvatarComponent>();

                // register it
                TorqueObjectDatabase.Instance.Register(_creatureAvatar);

                // set initial position way off screen
                _creatureAvatar.Position = new Vector2(900000f, 900000f);

                // clone and add HP meter
                T2DSceneObject battleMeterBaseTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(HP_METER_NAME);
                T2DSceneObject battleMeterBase = (T2DSceneObject)battleMeterBaseTemplate.Clone();

                // make sprite color blended before mounting to another sprite
                SpiceHelper.MakeSpriteColorBlended((T2DStaticSprite)battleMeterBase);
                _hpMeterComponent = battleMeterBase.Components.FindComponent<BattleMeterComponent>();
                TorqueObjectDatabase.Instance.Register(battleMeterBase);
                // Each meter is registered before mounting. The HP meter mounts at Y offset 1.0
                // and the MP meter at 1.25 from the avatar's Center, so the MP meter sits just
                // past the HP meter.
                battleMeterBase.Mount(_creatureAvatar, "Center", new Vector2(0, 1.0f), 0.0f, true);

                // start with it full
                _hpMeterComponent.SetTargetValue(1.0f);

                // clone and add MP meter
                battleMeterBaseTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(MP_METER_NAME);
                battleMeterBase = (T2DSceneObject)battleMeterBaseTemplate.Clone();
                
                // make sprite color blended before mounting to another sprite
                SpiceHelper.MakeSpriteColorBlended((T2DStaticSprite)battleMeterBase);
                _mpMeterComponent = battleMeterBase.Components.FindComponent<BattleMeterComponent>();
                TorqueObjectDatabase.Instance.Register(battleMeterBase);
                battleMeterBase.Mount(_creatureAvatar, "Center", new Vector2(0, 1.25f), 0.0f, true);

                // start with it at zero
                _mpMeterComponent.SetTargetValue(0.0f);
                }
            }

        /// <summary>
        /// Resets stat status effect bonuses back to baseline
        /// </summary>
        public void _ResetStatBonuses()
            {
            // we'll start with no bonuses each turn
            _attackBonus = 0;
            // Runs from PrepareForBattle and at the start of every ProcessStatusEffects pass, so
            // bonuses last only until the next pass.
            _defenseBonus = 0;
            }

        /// <summary>
        /// Updates this creature's list of currently-active spells based on its data and any
        /// equipped spice.
        /// </summary>
        public void UpdateSpellList()
            {
            // setup a list
            _currentSpellList = new List<SpellData>(32);

            // first, add inherent spells
            foreach (SpellData spell in _creatureData.InherentSpellList)
                {
                // Each call builds a new list that replaces the old one, so spells from spice no
                // longer equipped drop out. Contains keeps a spell only once, even when it appears
                // both here and in the spice list.
                if (!_currentSpellList.Contains(spell))
                    {
                    _currentSpellList.Add(spell);
                    }
                }

            // if there is a spice equipped, add that spell list, too
            if (_creatureData.EquippedSpice != null)
                {
                // Each spice entry wraps a SpellData, and only the wrapped spell goes into the
                // list.
                List<SpiceSpellData> spiceSpells = _creatureData.EquippedSpice.SpellList;
                foreach (SpiceSpellData spellData in spiceSpells)
                    {
                    if (!_currentSpellList.Contains(spellData.SpellData))
                        {
                        _currentSpellList.Add(spellData.SpellData);
                        }
                    }
                }
            }


        }
    }
