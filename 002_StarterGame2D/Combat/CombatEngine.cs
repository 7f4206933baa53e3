/*
 * Runs a turn-based battle as a static state machine that advances once per frame. Reset clears
 * the shared state, AddCombatant fills one list per allegiance, and Start readies each creature
 * and enters JustStarted. From then on the game loop calls UpdateCurrentPhase every frame.
 * ChangePhase records a phase and runs its entry step, and UpdateCurrentPhase either moves on at
 * once or waits on a timer, a creature's decision or the result dialog. Turn order comes from a
 * counter that slides downward from just above the highest rolled initiative, and a creature acts
 * once the counter reaches its value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using ExtensionLib.Utilities;

using StarterGame2D.Dialog;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.Combat
{
    /**
     * A singleton class that controls player battles.
     */
    public class CombatEngine
    {
        /// <summary>
        /// Seconds the result dialog stays up before a close is attempted; _EnterVictory adds one
        /// second for each extra report line.
        /// </summary>
        private const float COMBAT_END_REPORT_TIMER = 3.0f; //in seconds
        /// <summary>
        /// Seconds ExecuteCommand waits before moving on to ProcessEffects.
        /// </summary>
        private const float TIME_BETWEEN_ACTION_AND_EFFECT = 0.5f; //in seconds
        /// <summary>
        /// Argument passed to RandomNumber.GetInt each time InitiativeRoll is read.
        /// </summary>
        private const int INITIATIVE_ROLL = 100;
        /// <summary>
        /// Added to the highest rolled initiative to give the counter's starting value, so the
        /// first countdown begins above every creature.
        /// </summary>
        private const int INITIATIVE_START_OFFSET = 10;
        /// <summary>
        /// Seconds the counter takes to slide from its value at the start of a pick down to the
        /// next highest initiative.
        /// </summary>
        private const float UNIT_PICKING_TIME = 1.25f; //in seconds
        private const int ACTION_COST = 100;

        /// <summary>
        /// In CalculatePhysicalDamage, each attack point hits when a RandomNumber.GetFloat roll is
        /// at or below this value, and each defense point blocks when its roll is at or below the
        /// 0.4 below.
        /// </summary>
        private const float ATTACK_SUCCESS_RATE = 0.8f;
        private const float DEFENSE_SUCCESS_RATE = 0.4f;
        /// <summary>
        /// Damage for each unblocked hit; the attacker's raw Attack is added on top.
        /// </summary>
        private const int BASE_DAMAGE_MULTIPLIER = 5;

        /// <summary>
        /// These scale the defender's Defense, which is the number of block rolls, so a matching
        /// element raises blocking and a countered element lowers it.
        /// </summary>
        private const float SAME_AFFINITY_DEFENSE_MULTIPLIER = 1.25f;
        private const float OPPOSITE_AFFINITY_DEFENSE_MULTIPLIER = 0.75f;

        /// <summary>
        /// Exposed to other controllers through DefendActionBonus and MagicRecovery; nothing in
        /// this class applies either value.
        /// </summary>
        private const float DEFEND_ACTION_DEFENSE_BONUS = 0.75f;

        private const float MAGIC_RECOVERY_RATE = 0.25f; //How much magic you get back every turn

        /// <summary>
        /// Indexed by casting a CombatAllegiance to int. The array slots stay null until Reset
        /// creates the lists, so Reset must run before AddCombatant or Start.
        /// </summary>
        private static List<CreatureInstance>[] _combatants = new List<CreatureInstance>[(int)CombatAllegiance.MAX];   //0: Player, 1: Monster.  Making this a list so we can have multiple monsters at some point.

        private static CombatPhase _phase;
        private static int _currentRound;
        /// <summary>
        /// Kept as a float so PickUnit can slide it smoothly; outside readers get it through
        /// InitiativeCounter, truncated and floored at 0.
        /// </summary>
        private static float _initiativeCounter;
        private static CreatureInstance _currentCreature;                                       //The person who is currently taking an action.
        private static CreatureInstance _currentTarget;                                         //For player-controlled creatures, this is who they have selected

        /// <summary>
        /// Shared countdown for the timed phases, ExecuteCommand and the three ending phases;
        /// UpdateCurrentPhase lowers it every frame and clamps it at 0.
        /// </summary>
        private static float _timeUntilStateChange;

        private static int _initiativeAtStartOfPick;    //So we can interpolate the initiative counter to make it look prettier
        /// <summary>
        /// Target of the current countdown: the highest Initiative among all combatants at the
        /// moment the pick began.
        /// </summary>
        private static int _nextHighestInitiative;
        private static float _timeUntilNextInitiative;

        private static string _battleGroundPath;

        private static bool _bIsBossBattle;
        private static bool _bHasFled;

        private static bool _bRetreatIsPossible;

        /**
         * Resets the combat engine so we can get things going again
         */
        public static void Reset()
        {
            // Only these fields are cleared; the pick-animation fields and _timeUntilStateChange
            // keep their old values until the phases that use them set them again.
            _phase = CombatPhase.NotStarted;
            
            for (int i = 0; i < (int)CombatAllegiance.MAX; i++)
            {
                // New lists replace the previous battle's, which drops its combatants; 16 is only
                // the starting capacity.
                _combatants[i] = new List<CreatureInstance>(16);
            }

            _currentRound = 0;
            _initiativeCounter = 0.0f;
            _currentCreature = null;
            _currentTarget = null;
            _battleGroundPath = "";
            _bIsBossBattle = false;
            _bHasFled = false;

            _bRetreatIsPossible = true;
        }


        /**
         * Notifies the engine that combat has been set up and is ready to commence.
         */
        public static void Start()
        {
            // Every creature gets PrepareForBattle before any phase runs; the first
            // UpdateCurrentPhase call then moves JustStarted on to BeginRound.
            for (int i = 0; i < _combatants.Length; i++)
            {
                List<CreatureInstance> rInstances = _combatants[i];

                foreach (CreatureInstance rCreature in rInstances)
                {
                    rCreature.PrepareForBattle();
                }
            }

            ChangePhase(CombatPhase.JustStarted);
        }

        /**
         * Ends the combat, no matter where we're at.
         */
        public static void Stop()
        {
            // NotStarted has no case in ChangePhase or UpdateCurrentPhase, so later updates do
            // nothing until Start runs again.
            ChangePhase(CombatPhase.NotStarted);
        }

        /**
         * Adds a combatant to the match
         */
        public static void AddCombatant(CombatAllegiance allegiance, StarterGame2D.Entities.CreatureData combatant)
        {
            int iAllegianceIndex = (int)allegiance;
            // Appends the instance made for this allegiance after that side's earlier combatants,
            // and that order decides ties in PickUnit.
            _combatants[iAllegianceIndex].Add(combatant.CreateCreatureInstance(allegiance));
        }

        /// <summary>
        /// When this is true and the battle is neither won nor lost, CheckForVictory moves to Fled;
        /// it also selects EndInRetreat once the result dialog closes.
        /// </summary>
        public static bool HasFled
        {
            get { return _bHasFled; }
            set { _bHasFled = value; }
        }

        public static bool RetreatIsPossible
        {
            get { return _bRetreatIsPossible; }
            set { _bRetreatIsPossible = value; }
        }

        public static bool IsBossBattle
        {
            get { return _bIsBossBattle; }
            set { _bIsBossBattle = value; }
        }

        /// <summary>
        /// Returns the engine's own list rather than a copy, so callers' changes affect the battle.
        /// </summary>
        public static List<CreatureInstance> PlayerCombatants
        {
            get { return _combatants[(int)CombatAllegiance.Player]; }
        }

        public static List<CreatureInstance> MonsterCombatants
        {
            get { return _combatants[(int)CombatAllegiance.Monster]; }
        }

        public static string BattleGroundPath
        {
            get { return _battleGroundPath; }
            set { _battleGroundPath = value; }
        }

        public static int CurrentRound
        {
            get { return _currentRound; }
        }

        public static int InitiativeCounter
        {
            get
            {
                // Negative values read as 0 and fractions are truncated, so 47.8 reads as 47.
                if (_initiativeCounter < 0)
                {
                    return 0;
                }
                return (int)_initiativeCounter;
            }
        }

        public static CreatureInstance CurrentCreature
        {
            get { return _currentCreature; }
        }

        public static CreatureInstance CurrentTarget
        {
            get { return _currentTarget; }
            set { _currentTarget = value; }
        }

        public static CombatPhase Phase
        {
            get { return _phase; }
        }

        //Parameters for all the other controllers to use
        public static int InitiativeRoll
        {
            // Rolls again on every read, so two reads can differ.
            get { return RandomNumber.GetInt(INITIATIVE_ROLL); }
        }

        public static int ActionCost
        {
            get
            {
                return ACTION_COST;
            }
        }

        public static float MagicRecovery
        {
            get
            {
                return MAGIC_RECOVERY_RATE;
            }
        }

        public static float DefendActionBonus
        {
            get
            {
                return DEFEND_ACTION_DEFENSE_BONUS;
            }
        }

        /// <summary>
        /// Rolls one hit chance per attack point and one block chance per effective defense point,
        /// subtracts blocks from hits without going below 0, and returns hits times 5 plus Attack.
        /// Example: Attack 10 lands 8 hits; Defense 10 against a same-element attack gets (int)(10
        /// * 1.25) = 12 block rolls, and 5 of them succeed. That leaves 3 hits, so the result is 3
        /// * 5 + 10 = 25. If every hit is blocked, the result is just Attack.
        /// </summary>
        public static int CalculatePhysicalDamage(CreatureInstance attacker, StarterGame2D.Entities.ElementalAffinity attackAffinity, CreatureInstance defender)
        {
            int iMappedAttack = 0;
            int iDamage = 0; //Ahhhh, dammmaaaaage!

            for (int i = 0; i < attacker.Attack; i++)
            {
                if (RandomNumber.GetFloat() <= ATTACK_SUCCESS_RATE)
                {
                    iMappedAttack++;
                }
            }

            float fAffinityDefenseMultiplier = CalculateAffinityDefenseMultiplier(attackAffinity, defender.Affinity);

            // The product is truncated, so Defense 5 against a countered element gets (int)3.75 =
            // 3 block rolls.
            for (int i = 0; i < (int)(defender.Defense * fAffinityDefenseMultiplier); i++)
            {
                if (RandomNumber.GetFloat() <= DEFENSE_SUCCESS_RATE)
                {
                    iDamage++;
                }
            }

            iMappedAttack -= iDamage;
            if (iMappedAttack < 0)
            {
                iMappedAttack = 0;
            }

            int iAttackBonus = attacker.Attack;
            return iMappedAttack * BASE_DAMAGE_MULTIPLIER + iAttackBonus;
        }

        /// <summary>
        /// Returns 1.0 for non-elemental attacks and unrelated pairs, and 1.25 when both elements
        /// match. It returns 0.75 when the attack counters the defender: Fire over Stone, Stone
        /// over Water, Water over Fire.
        /// </summary>
        public static float CalculateAffinityDefenseMultiplier(StarterGame2D.Entities.ElementalAffinity attackAffinity, StarterGame2D.Entities.ElementalAffinity defenseAffinity)
        {
            float fInitialMultiplier = 1.0f;

            if (attackAffinity != StarterGame2D.Entities.ElementalAffinity.None)
            {
                if (attackAffinity == defenseAffinity)
                {
                    fInitialMultiplier = SAME_AFFINITY_DEFENSE_MULTIPLIER;
                }

                // Runs after the same-element check and only overrides it for mismatched pairs,
                // because no case pairs an element with itself.
                switch (attackAffinity)
                {
                    case StarterGame2D.Entities.ElementalAffinity.Fire:
                        if (defenseAffinity == StarterGame2D.Entities.ElementalAffinity.Stone)
                        {
                            fInitialMultiplier = OPPOSITE_AFFINITY_DEFENSE_MULTIPLIER;
                        }
                        break;
                    case StarterGame2D.Entities.ElementalAffinity.Stone:
                        if (defenseAffinity == StarterGame2D.Entities.ElementalAffinity.Water)
                        {
                            fInitialMultiplier = OPPOSITE_AFFINITY_DEFENSE_MULTIPLIER;
                        }
                        break;
                    case StarterGame2D.Entities.ElementalAffinity.Water:
                        if (defenseAffinity == StarterGame2D.Entities.ElementalAffinity.Fire)
                        {
                            fInitialMultiplier = OPPOSITE_AFFINITY_DEFENSE_MULTIPLIER;
                        }
                        break;
                }

            }

            return fInitialMultiplier;
        }

        /// <summary>
        /// Sets _phase before running the entry step, so entry code and the next update both see
        /// the new phase. Phases without a case, such as CheckForVictory, EndRound and the EndIn
        /// phases, only record the phase.
        /// </summary>
        private static void ChangePhase(CombatPhase newPhase)
        {
            _phase = newPhase;

            switch (_phase)
            {
                case CombatPhase.BeginRound:
                    _currentRound++;
                    break;
                case CombatPhase.DetermineInitiative:
                    _EnterDetermineInitiative();
                    break;
                case CombatPhase.PickUnit:
                    _EnterPickUnit();
                    break;
                case CombatPhase.PrepareUnit:
                    _EnterPrepareUnit();
                    break;
                case CombatPhase.AwaitCommand:
                    _EnterAwaitCommand();
                    break;
                case CombatPhase.ExecuteCommand:
                    // Set before the entry step, so the wait starts fresh for every action.
                    _timeUntilStateChange = TIME_BETWEEN_ACTION_AND_EFFECT;
                    _EnterExecuteCommand();
                    break;
                case CombatPhase.ProcessEffects:
                    _EnterProcessEffects();
                    break;
                case CombatPhase.Victory:
                    // Set before _EnterVictory because that method adds extra seconds to this
                    // value.
                    _timeUntilStateChange = COMBAT_END_REPORT_TIMER;
                    _EnterVictory();
                    break;
                case CombatPhase.Defeated:
                    _timeUntilStateChange = COMBAT_END_REPORT_TIMER;
                    _EnterDefeat();
                    break;
                case CombatPhase.Fled:
                    _timeUntilStateChange = COMBAT_END_REPORT_TIMER;
                    _EnterRetreat();
                    break;
            }

        }

        public static void UpdateCurrentPhase(GameTime gameTime)
        {
            // The shared timer drops every frame whatever the phase, and the clamp keeps it from
            // going below 0 so later additions start from 0.
            _timeUntilStateChange -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_timeUntilStateChange < 0.0f)
            {
                _timeUntilStateChange = 0.0f;
            }

            switch (_phase)
            {
                // Phases with no wait advance one step per call, so it takes three calls to get
                // from JustStarted to PickUnit.
                case CombatPhase.JustStarted:
                    ChangePhase(CombatPhase.BeginRound);
                    break;
                case CombatPhase.BeginRound:
                    ChangePhase(CombatPhase.DetermineInitiative);
                    break;
                case CombatPhase.DetermineInitiative:
                    ChangePhase(CombatPhase.PickUnit);
                    break;
                case CombatPhase.PickUnit:
                    _UpdatePickUnit(gameTime);
                    break;
                case CombatPhase.PrepareUnit:
                    ChangePhase(CombatPhase.AwaitCommand);
                    break;
                case CombatPhase.AwaitCommand:
                    _UpdateAwaitCommand(gameTime);
                    break;
                case CombatPhase.ExecuteCommand:
                    // Waits out TIME_BETWEEN_ACTION_AND_EFFECT before effects are processed.
                    if (_timeUntilStateChange <= 0.0f)
                    {
                        ChangePhase(CombatPhase.ProcessEffects);
                    }
                    break;
                case CombatPhase.ProcessEffects:
                    ChangePhase(CombatPhase.CheckForVictory);
                    break;
                case CombatPhase.CheckForVictory:
                    _UpdateCheckForVictory(gameTime);
                    break;
                case CombatPhase.EndRound:
                    ChangePhase(CombatPhase.BeginRound);
                    break;
                case CombatPhase.Victory:
                    _UpdateCombatEnd(gameTime);
                    break;
                case CombatPhase.Defeated:
                    _UpdateCombatEnd(gameTime);
                    break;
                case CombatPhase.Fled:
                    _UpdateCombatEnd(gameTime);
                    break;
            }
        }

        /// <summary>
        /// Each creature rolls its initiative, then the counter starts INITIATIVE_START_OFFSET
        /// above the highest roll, so a top roll of 87 starts it at 97. The next update enters
        /// PickUnit, which counts down from there.
        /// </summary>
        private static void _EnterDetermineInitiative()
        {
            //Calculate initiative of each unit
            for (int i = 0; i < _combatants.Length; i++)
            {
                List<CreatureInstance> rInstances = _combatants[i];

                foreach (CreatureInstance rCreature in rInstances)
                {
                    rCreature.DetermineInitiative();
                }
            }

            //Set initiative counter
            {
                int iInitialInitiative = _GetHighestInitiative();
                _initiativeCounter = iInitialInitiative + INITIATIVE_START_OFFSET;
            }
        }

        private static void _EnterPickUnit()
        {
            //See who has the next highest initiative
            _initiativeAtStartOfPick = (int)_initiativeCounter;
            // The target comes from _GetHighestInitiative, which looks at every combatant on both
            // sides.
            _nextHighestInitiative = _GetHighestInitiative();
            
            //Start initiative animation
            _timeUntilNextInitiative = UNIT_PICKING_TIME;
        }

        private static void _UpdatePickUnit(GameTime gameTime)
        {
            //Update initiative animation
            _timeUntilNextInitiative -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_timeUntilNextInitiative < 0.0f)
            {
                _timeUntilNextInitiative = 0.0f;
            }
            // Slides linearly from the start value to the target as the timer runs out. With start
            // 97 and target 87, halfway through (0.625 s left) the counter is 87 + 10 * 0.5 = 92,
            // and at 0 s it equals 87.
            _initiativeCounter = _nextHighestInitiative + ((_initiativeAtStartOfPick - _nextHighestInitiative) * (_timeUntilNextInitiative / UNIT_PICKING_TIME));

            //See if it's time to pick
            bool bPicked = false;
            // Picks the first creature whose Initiative is at or above the counter, scanning lists
            // in allegiance index order and each list in insertion order, so ties go to the
            // earlier one. The break only leaves the inner loop; bPicked stops the outer one.
            for (int i = 0; i < _combatants.Length && !bPicked; i++)
            {
                List<CreatureInstance> rInstances = _combatants[i];

                foreach (CreatureInstance rCreature in rInstances)
                {
                    if (_initiativeCounter <= rCreature.Initiative)
                    {
                        //Yes, so move to the PrepareUnit phase, storing the current unit so we know who we're supposed to prepare.
                        bPicked = true;
                        _currentCreature = rCreature;
                        break;
                    }
                }
            }

            if (bPicked)
            {
                ChangePhase(CombatPhase.PrepareUnit);
            }
            else
            {
                //Check to see if we're at zero initiative.  If so, move to end round.
                if (_initiativeCounter <= 0.0f)
                {
                    // If no creature was reached and the counter is at or below 0, the round ends;
                    // otherwise the engine stays in PickUnit and checks again next frame.
                    ChangePhase(CombatPhase.EndRound);
                }
            }
            


        }

        private static void _EnterPrepareUnit()
        {
            //Get them ready for battle
            _currentCreature.PrepareForTurn();
        }

        /// <summary>
        /// Hands PromptForAction the current creature's living allies, itself included when alive,
        /// and its living enemies. Both lists are built fresh for each turn.
        /// </summary>
        private static void _EnterAwaitCommand()
        {
            //Give the player a chance to control their destiny
            List<CreatureInstance> alliedCombatants = new List<CreatureInstance>(_combatants[(int)_currentCreature.Allegiance].Count);
            List<CreatureInstance> opponents = new List<CreatureInstance>(_combatants[(int)_currentCreature.EnemyAllegiance].Count);
            
            //Build lists of who is friends and who is not!
            foreach (CreatureInstance rCreature in _combatants[(int)_currentCreature.Allegiance])
            {
                if (rCreature.IsAlive)
                {
                    alliedCombatants.Add(rCreature);
                }
            }

            foreach (CreatureInstance rCreature in _combatants[(int)_currentCreature.EnemyAllegiance])
            {
                if (rCreature.IsAlive)
                {
                    opponents.Add(rCreature);
                }
            }

            _currentCreature.PromptForAction(alliedCombatants, opponents);
        }

        private static void _UpdateAwaitCommand(GameTime gameTime)
        {
            _currentCreature.UpdateDecision(gameTime);

            // Stays in AwaitCommand, calling UpdateDecision every frame, until the creature
            // reports a decision.
            if (_currentCreature.DecidedOnAction())
            {
                //Execute Action
                ChangePhase(CombatPhase.ExecuteCommand);
            }
        }

        private static void _EnterExecuteCommand()
        {
            //Get them to do their thang, but don't apply it yet - instead, put the results
            //in some place where the ProcessEffects phase can look at it
            _currentCreature.ExecuteAction();
        }

        private static void _EnterProcessEffects()
        {
            // Every creature on both sides, living or not, processes its status effects once per
            // action.
            for (int i = 0; i < _combatants.Length; i++)
            {
                List<CreatureInstance> rInstances = _combatants[i];

                foreach (CreatureInstance rCreature in rInstances)
                {
                    rCreature.ProcessStatusEffects();
                }
            }
            //Apply damage, status changes that were flagged from ExecuteCommand
        }

        private static void _UpdateCheckForVictory(GameTime gameTime)
        {
            bool bIsVictory;
            bool bIsDefeated;

            // Monsters are checked first, so a battle where both sides fall counts as Victory, and
            // defeat is checked before fleeing. Otherwise the engine goes back to PickUnit, whose
            // entry restarts the slide from the current counter; a new round only begins through
            // EndRound.
            bIsVictory = _AreDefeated(CombatAllegiance.Monster);
            if (bIsVictory)
            {
                ChangePhase(CombatPhase.Victory);
            }
            else
            {
                bIsDefeated = _AreDefeated(CombatAllegiance.Player);
                if (bIsDefeated)
                {
                    ChangePhase(CombatPhase.Defeated);
                }
                else if (_bHasFled)
                {
                    ChangePhase(CombatPhase.Fled);
                }

                else
                {
                    //Start new round
                    ChangePhase(CombatPhase.PickUnit);
                }
            }
            
        }

        /// <summary>
        /// Sums XP and spice over every monster in the battle and gives each party member the full
        /// totals, with spice rounded up: spice values 2.3 and 1.4 total 3.7 and award 4. Each hero
        /// who gains a level or a spell adds a report line and one second to the timer ChangePhase
        /// already set to three seconds.
        /// </summary>
        private static void _EnterVictory()
        {
            string sPostCombatReport = "Victory!";

            int iExperience = 0;
            float fSpice = 0.0f;
            foreach (CreatureInstance rMonster in MonsterCombatants)
            {
                iExperience += rMonster.XPValue;
                fSpice += rMonster.SpiceValue;
            }

            List<StarterGame2D.Entities.HeroData> levelUpHeroes = new List<StarterGame2D.Entities.HeroData>(PartyInfoSystem.PartyMembers.Count);
            List<StarterGame2D.Entities.HeroData> newSpells = new List<StarterGame2D.Entities.HeroData>(PartyInfoSystem.PartyMembers.Count);
            int iOldLevel;
            int iOldSpellCount;
            foreach (StarterGame2D.Entities.HeroData rHero in PartyInfoSystem.PartyMembers)
            {
                iOldLevel = rHero.Level;
                iOldSpellCount = rHero.InherentSpellList.Count;

                rHero.AddExperiencePoints(iExperience, (int)Math.Ceiling(fSpice));

                // Level and spell count are compared before and after the award to detect gains;
                // Contains keeps a hero listed once among level-ups even if the party holds them
                // twice.
                if (rHero.Level > iOldLevel && !levelUpHeroes.Contains(rHero))
                {
                    levelUpHeroes.Add(rHero);
                }

                if (rHero.InherentSpellList.Count > iOldSpellCount)
                {
                    newSpells.Add(rHero);
                }

            }

            sPostCombatReport += "\n Got " + iExperience + " Experience Points!";
            sPostCombatReport += "\n Got " + (int)Math.Ceiling(fSpice) + " Rune Points!";
            
            foreach (StarterGame2D.Entities.HeroData rHero in levelUpHeroes)
            {
                sPostCombatReport += "\n " + rHero.HeroName + " has gained a level!";

                _timeUntilStateChange += 1.0f;
            }

            foreach (StarterGame2D.Entities.HeroData rHero in newSpells)
            {
                sPostCombatReport += "\n " + rHero.HeroName + "'s knowledge of Runic Magia has increased!";

                _timeUntilStateChange += 1.0f;
            }

            DialogSystem.OpenDialog(DialogTypes.StandardText, Vector2.Zero, new Vector2(0, 50.0f), new Vector2(700, 300), sPostCombatReport);
        }

        private static void _EnterDefeat()
        {
            DialogSystem.OpenDialog(DialogTypes.StandardText, Vector2.Zero, new Vector2(0, 50.0f), new Vector2(500, 200), "You are overwhelmed by the humiliating stench of defeat...");
        }

        private static void _EnterRetreat()
        {
            DialogSystem.OpenDialog(DialogTypes.StandardText, Vector2.Zero, new Vector2(0, 50.0f), new Vector2(500, 200), "Discretion is the better part of valor.  Keep telling yourself that.");
        }

        /// <summary>
        /// After the timer runs out, asks to close the dialog on every frame it is not
        /// mid-transition, and moves to a final phase as soon as it reports closed. HasFled takes
        /// precedence and gives EndInRetreat; otherwise Victory gives EndInVictory and any other
        /// phase gives EndInDefeat. The EndIn phases have no update case, so the engine then sits
        /// idle.
        /// </summary>
        private static void _UpdateCombatEnd(GameTime gameTime)
        {
            if (_timeUntilStateChange <= 0.0f)
            {
                if (!DialogSystem.IsDialogTransitioning(DialogTypes.StandardText))
                {
                    DialogSystem.CloseDialog(DialogTypes.StandardText, Vector2.Zero);
                }
            }

            bool bCloseCompleted = DialogSystem.IsDialogClosed(DialogTypes.StandardText);
            if (bCloseCompleted)
            {
                if (_bHasFled)
                {
                    ChangePhase(CombatPhase.EndInRetreat);

                }
                else
                {
                    ChangePhase((_phase == CombatPhase.Victory ? CombatPhase.EndInVictory : CombatPhase.EndInDefeat));
                }
            }
        }

        #region HelperFunctions
        /// <summary>
        /// True when no combatant on that side is alive, including when the side has no combatants.
        /// </summary>
        private static bool _AreDefeated(CombatAllegiance allegiance)
        {
            foreach (CreatureInstance rCreature in _combatants[(int)allegiance])
            {
                if (rCreature.IsAlive)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts from 0, so it returns 0 when there are no combatants or when every Initiative is
        /// 0 or below.
        /// </summary>
        private static int _GetHighestInitiative()
        {
            int iHighestInitiative = 0;

            for (int i = 0; i < _combatants.Length; i++)
            {
                List<CreatureInstance> rInstances = _combatants[i];

                foreach (CreatureInstance rCreature in rInstances)
                {
                    if (rCreature.Initiative > iHighestInitiative)
                    {
                        iHighestInitiative = rCreature.Initiative;
                    }
                }
            }
            return iHighestInitiative;
        }

        #endregion

    }
}
