/*
 * Runs whole battles through the game's scene stack with GameHost, feeding made-up input ticks
 * frame by frame and waiting on conditions, then checks combat state, menu texts, shown texts and
 * music. Each test hands an iterator to GameHost.Run, and the iterator yields waits or single
 * frames between inputs. The helpers build heroes from EntityDatabase, register the named battle
 * objects once per process, and enter a battle by queuing an encounter with a fixed RandomNumber
 * seed before pushing BattleScene. The menu helpers read the latest menu object and the dialog
 * cursor, and _Fight plays turns automatically. Some private static and instance fields of game
 * types are read through reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using StarterGame2D.Combat;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.Scenes;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Sound;
using StarterGame2D.WorldInfo;
using Xunit;

namespace StarterGame2D.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Button indices passed to GameHost.MoveOf through _Tick: A confirms a menu entry and B
        /// cancels back to the previous menu.
        /// </summary>
        private const int A = 0;
        private const int B = 1;
        /// <summary>
        /// Cursor indices in ACTIONS, counting from Attack at 0, so Rune is 1, Defend 2 and Flee 3.
        /// </summary>
        private const int ATTACK = 0;
        private const int DEFEND = 2;
        /// <summary>
        /// The exact action-menu text compared by _Menu; the entries are joined by newlines and
        /// carry no MP or escape markers.
        /// </summary>
        private const string ACTIONS = "Attack\nRune\nDefend\nFlee";

        /// <summary>
        /// Static, so the level is registered by whichever test runs first in the process and
        /// skipped by the rest.
        /// </summary>
        private static bool _levelRegistered;

        [Fact]
        public void TestMenuBattleStartsTrollsWhereTheFastestActsFirstAndATrollHeals()
        {
            GameHost.Run(TrollBattle());
        }

        private IEnumerator TrollBattle()
        {
            // This battle is not entered through _StartBattle, so it registers the level itself.
            _RegisterBattleLevel();
            // Both heroes get zero experience here, so the 123456 checked below has to come from
            // the selection scene's battle setup.
            _Hero(CreatureTypes.Hero, 0, SpiceTypes.RedZone);
            _Hero(CreatureTypes.Sidekick, 0, SpiceTypes.RedZone);
            // The seed fixes the random draws, so the encounter and the turn order repeat on every
            // run.
            RandomNumber.Seed(3);
            // A menu left open by the scene is closed first; Down then Enter pick the second
            // entry, which starts the troll battle.
            yield return GameHost.StartScene(new TestSelectionScene());
            yield return _CloseMenu();
            GameHost.Press(Keys.Down);
            yield return null;
            GameHost.Press(Keys.Enter);
            yield return GameHost.Until(() => GameHost.Top is BattleScene && GameHost.Top.IsActive(), 120, "battle scene");

            List<CreatureInstance> heroes = CombatEngine.PlayerCombatants;
            List<CreatureInstance> trolls = CombatEngine.MonsterCombatants;
            Assert.Equal(new[] { "Jack", "Denny" }, heroes.Select(h => h.DisplayName));
            Assert.All(heroes, h => Assert.IsType<HeroInstance>(h));
            Assert.All(PartyInfoSystem.PartyMembers, h => Assert.Equal(123456, h.ExperiencePoints));
            Assert.NotEmpty(trolls);
            Assert.All(trolls, t => Assert.Equal(CreatureTypes.Troll, t.CreatureType));
            Assert.False(CombatEngine.IsBossBattle);
            Assert.True(CombatEngine.RetreatIsPossible);
            Assert.Equal(SoundDefs.BattleMusic, _Music());

            // the first turn goes to the creature of highest initiative, which recovers a quarter of its MP
            yield return GameHost.Until(() => CombatEngine.Phase == CombatPhase.AwaitCommand, 600, "first turn");
            // Only the acting creature has MP at this point. With MaxMP 50 it gets (int)12.5 = 12,
            // and every other combatant still has 0.
            CreatureInstance first = CombatEngine.CurrentCreature;
            Assert.Equal(_Combatants().Max(c => c.Initiative), first.Initiative);
            Assert.Equal((int)(first.MaxMP * 0.25f), first.MP);
            Assert.All(_Combatants().Where(c => c != first), c => Assert.Equal(0, c.MP));
            // The two hero avatars stand 150 units apart, centred on x = 0.
            Assert.Equal(new Vector2(-75, 120), heroes[0].AvatarPosition);
            Assert.Equal(new Vector2(75, 120), heroes[1].AvatarPosition);
            // The activeCombatant marker sits a quarter of the avatar's height below the acting
            // creature's position, for example 16 units for an avatar 64 high.
            T2DSceneObject active = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("activeCombatant");
            Assert.True(active.Visible);
            Assert.Equal(first.AvatarPosition + new Vector2(0, first.AvatarSize.Y * 0.25f), active.Position);

            // a badly hurt troll gets healed through HealAction by itself or a fellow troll
            trolls[0].HP = 20;
            yield return _Fight(DEFEND, () => trolls[0].HP > 20);
            // The healed amount is shown as a number prefixed by "+".
            Assert.Contains("+" + (trolls[0].HP - 20), _Texts());
        }

        [Fact]
        public void HeroCommandsThroughTheMenus()
        {
            GameHost.Run(HeroCommands());
        }

        private IEnumerator HeroCommands()
        {
            // Denny is given a million experience points, with spell knowledge reset to zero by
            // _Hero.
            _Hero(CreatureTypes.Sidekick, 1000000, SpiceTypes.ClassicScent);
            yield return _StartBattle(WorldLocation.FijiIsland, "Random1", 5, CreatureTypes.Sidekick);
            CreatureInstance hero = CombatEngine.PlayerCombatants[0];
            List<CreatureInstance> goblins = CombatEngine.MonsterCombatants;
            T2DSceneObject marker = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("currentTarget");

            // attack: the target follows the cursor and is marked; B goes back to the actions; then defend
            yield return _Menu(ACTIONS);
            // Pressing A on Attack, at the cursor's starting entry, opens the target menu listing
            // both goblins.
            _Tick(0, A);
            yield return _Menu("Goblin\nGoblin");
            // A negative stick value moves the cursor down one entry, so the second goblin becomes
            // the target.
            yield return _Cursor(-1);
            Assert.Same(goblins[1], CombatEngine.CurrentTarget);
            Assert.True(marker.Visible);
            // Only the marker's X is checked against the target avatar.
            Assert.Equal(goblins[1].AvatarPosition.X, marker.Position.X);
            // B leaves the target menu, clears CurrentTarget and hides the marker.
            _Tick(0, B);
            yield return _Menu(ACTIONS);
            Assert.Null(CombatEngine.CurrentTarget);
            Assert.False(marker.Visible);
            // Two steps down from Attack reach Defend at index 2.
            yield return _Cursor(-1);
            yield return _Cursor(-1);
            _Tick(0, A);
            yield return GameHost.Until(() => hero.DefenseBonus != 0, 120, "defence");
            // Defending adds 75% of raw defence, truncated: a raw defence of 21 gives 21 + 15 =
            // 36.
            Assert.Equal(hero.RawDefense + (int)(hero.RawDefense * 0.75f), hero.Defense);

            // rune: Heal I on himself restores HP and costs 12 MP; the meters follow
            yield return _Menu(ACTIONS);
            // HP is set low, so the heal shows as a rise above 100.
            hero.HP = 100;
            int mp = hero.MP;
            yield return _Cursor(-1);
            _Tick(0, A);
            yield return _Menu("Heal I [12 MP]");
            _Tick(0, A);
            yield return _Menu("Denny");
            _Tick(0, A);
            yield return GameHost.Until(() => hero.HP > 100, 120, "healing");
            Assert.Contains("+" + (hero.HP - 100), _Texts());
            Assert.Equal(mp - 12, hero.MP);
            // One extra frame passes before the meters are read, so their bars have been updated
            // after the heal.
            yield return null;
            // Each bar's drawn width against its meter's width matches the creature's current
            // ratio to three decimals.
            Assert.Equal((float)hero.HP / hero.MaxHP, _Fill(hero, "_hpMeterComponent"), 3);
            Assert.Equal((float)hero.MP / hero.MaxMP, _Fill(hero, "_mpMeterComponent"), 3);

            // attack the first goblin: its HP drops by the damage shown; the defence has worn off
            yield return _Menu(ACTIONS);
            // Confirming twice with the cursor left on the first entries attacks the first goblin.
            _Tick(0, A);
            yield return _Menu("Goblin\nGoblin");
            _Tick(0, A);
            yield return GameHost.Until(() => goblins[0].HP < goblins[0].MaxHP, 120, "damage");
            // Damage is shown as a number prefixed by "-", equal to the HP lost from full.
            Assert.Contains("-" + (goblins[0].MaxHP - goblins[0].HP), _Texts());
            Assert.Equal(hero.RawDefense, hero.Defense);

            // flee: the retreat report, then back to the field
            yield return _Menu(ACTIONS);
            // Moving up from Attack wraps round to Flee at index 3.
            yield return _Cursor(1);
            _Tick(0, A);
            yield return GameHost.Until(() => CombatEngine.Phase == CombatPhase.Fled, 120, "retreat");
            Assert.Contains("Discretion is the better part of valor.  Keep telling yourself that.", _Texts());
            // The return to the field may take up to 1200 frames.
            yield return GameHost.Until(() => GameHost.Top is IdleScene && GameHost.Top.IsActive(), 1200, "back to the field");
        }

        [Fact]
        public void BossBattleHasItsMusicAndNoEscapeAndRuneNeedsMP()
        {
            GameHost.Run(BossBattle());
        }

        private IEnumerator BossBattle()
        {
            _Hero(CreatureTypes.Hero, 0, SpiceTypes.RedZone);
            // With seed 1 the BossBattle encounter at FijiVillage puts a single Ogre against Jack
            // alone.
            yield return _StartBattle(WorldLocation.FijiVillage, "BossBattle", 1, CreatureTypes.Hero);
            Assert.True(CombatEngine.IsBossBattle);
            Assert.False(CombatEngine.RetreatIsPossible);
            Assert.Equal(SoundDefs.BossBattleMusic, _Music());
            Assert.Equal(CreatureTypes.Ogre, CombatEngine.MonsterCombatants.Single().CreatureType);

            // 12 MP of 50 is too little for Fire Wave I: Rune and Flee are marked and can't be chosen
            string actions = "Attack\nRune [MP TOO LOW]\nDefend\nFlee [NO ESCAPE!]";
            yield return _Menu(actions);
            // Rune is selected and confirmed; the two moves up then go from index 1 to Attack and
            // wrap to Flee, where A is pressed again.
            yield return _Cursor(-1);
            _Tick(0, A);
            yield return _Cursor(1);
            yield return _Cursor(1);
            _Tick(0, A);
            // Ten frames are allowed for either refused choice to take effect; the cursor, the
            // menu text and the phase must all be unchanged.
            yield return GameHost.Frames(10);
            Assert.Equal(3, DialogSystem.GetCursorIndex());
            Assert.True(_MenuShown());
            Assert.Equal(actions, _MenuText());
            Assert.Equal(CombatPhase.AwaitCommand, CombatEngine.Phase);
            Assert.False(CombatEngine.HasFled);
        }

        [Fact]
        public void VictoryGivesExperienceLevelsAndSpells()
        {
            GameHost.Run(Victory());
        }

        private IEnumerator Victory()
        {
            HeroData jack = _Hero(CreatureTypes.Hero, 0, SpiceTypes.RedZone);
            // Jack starts at 90 knowledge of Fire Wave I; the assertions below expect the victory
            // to raise it to 100 and add the spell to his inherent list.
            int[] knowledge = new int[(int)SpellTypes.MAX];
            knowledge[(int)SpellTypes.FireWave1] = 90;
            jack.SpellKnowledge = knowledge;
            HeroData denny = _Hero(CreatureTypes.Sidekick, 1000000, SpiceTypes.ClassicScent);
            int dennyLevel = denny.Level;
            knowledge = new int[(int)SpellTypes.MAX];
            knowledge[(int)SpellTypes.Heal1] = 100;
            denny.SpellKnowledge = knowledge;
            yield return _StartBattle(WorldLocation.DenaliForest, "VixenBattle", 2, CreatureTypes.Hero, CreatureTypes.Sidekick);
            // The first monster is left with 1 HP, so attacking the first target ends the battle
            // quickly.
            CombatEngine.MonsterCombatants[0].HP = 1;

            yield return _Fight(ATTACK, () => CombatEngine.Phase == CombatPhase.Victory);
            // The victory dialog reports the experience and rune points won and Jack's level and
            // knowledge gains as one text.
            Assert.Contains("Victory!\n Got 1000 Experience Points!\n Got 15 Rune Points!\n Jack has gained a level!" +
                "\n Jack's knowledge of Runic Magia has increased!", _Texts());
            Assert.Equal(1000, jack.ExperiencePoints);
            // A thousand experience points take Jack from zero to level 4.
            Assert.Equal(4, jack.Level);
            Assert.Equal(100, jack.GetSpellKnowledge(EntityDatabase.GetSpell(SpellTypes.FireWave1)));
            Assert.Contains(EntityDatabase.GetSpell(SpellTypes.FireWave1), jack.InherentSpellList);
            Assert.Equal(dennyLevel, denny.Level);
            Assert.Single(denny.InherentSpellList);
            yield return GameHost.Until(() => GameHost.Top is IdleScene && GameHost.Top.IsActive(), 1200, "back to the field");
        }

        [Fact]
        public void DefeatLeadsBackToTheTitle()
        {
            GameHost.Run(Defeat());
        }

        private IEnumerator Defeat()
        {
            _Hero(CreatureTypes.Hero, 0, SpiceTypes.RedZone);
            yield return _StartBattle(WorldLocation.FijiIsland, "Random1", 4, CreatureTypes.Hero);
            // A single hit can defeat the lone hero, who only defends until the Defeated phase.
            CombatEngine.PlayerCombatants[0].HP = 1;

            yield return _Fight(DEFEND, () => CombatEngine.Phase == CombatPhase.Defeated);
            Assert.Contains("You are overwhelmed by the humiliating stench of defeat...", _Texts());
            yield return GameHost.Until(() => GameHost.Top is TitleScene && GameHost.Top.IsActive(), 1200, "title");
            // FullScreenTransition's private static _type is read by reflection to check that the
            // defeat transition was used.
            Assert.Equal(FullScreenTransitionType.Defeat, typeof(FullScreenTransition).GetField("_type", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        /// <summary>
        /// Each row gives the attack's affinity, the defender's affinity and the expected defence
        /// multiplier: 0.75 when Fire meets Stone, Stone meets Water or Water meets Fire, 1.25 when
        /// Water meets Water, and 1.0 for Fire against Water or for None.
        /// </summary>
        [Theory]
        [InlineData(ElementalAffinity.Fire, ElementalAffinity.Stone, 0.75f)]
        [InlineData(ElementalAffinity.Stone, ElementalAffinity.Water, 0.75f)]
        [InlineData(ElementalAffinity.Water, ElementalAffinity.Fire, 0.75f)]
        [InlineData(ElementalAffinity.Water, ElementalAffinity.Water, 1.25f)]
        [InlineData(ElementalAffinity.Fire, ElementalAffinity.Water, 1.0f)]
        [InlineData(ElementalAffinity.None, ElementalAffinity.None, 1.0f)]
        public void DefenceAgainstAnAffinity(ElementalAffinity attack, ElementalAffinity defence, float multiplier)
        {
            Assert.Equal(multiplier, CombatEngine.CalculateAffinityDefenseMultiplier(attack, defence));
        }

        #region Helpers

        private static HeroData _Hero(CreatureTypes type, int experience, SpiceTypes spice)
        {
            // The HeroData returned by EntityDatabase is changed in place and returned, so callers
            // can change it further.
            HeroData hero = (HeroData)EntityDatabase.GetCreature(type);
            hero.ExperiencePoints = experience;
            hero.EquippedSpice = EntityDatabase.GetSpice(spice);
            // Spell knowledge is reset to a zeroed array with one slot per SpellTypes value.
            hero.SpellKnowledge = new int[(int)SpellTypes.MAX];
            return hero;
        }

        /// <summary>
        /// The encounter of that scenario against this party, entered from the field as the scenario does.
        /// </summary>
        private static IEnumerator _StartBattle(WorldLocation location, string encounter, int seed, params CreatureTypes[] party)
        {
            // The party is rebuilt in the given order, the location and encounter are set, and the
            // seed is fixed before PrepareNextBattle, so the encounter's random draws repeat.
            _RegisterBattleLevel();
            PartyInfoSystem.ResetParty();
            foreach (CreatureTypes member in party)
            {
                PartyInfoSystem.AddPartyMember(member);
            }
            ScenarioInfoSystem.InitializeFromLocation(location);
            ScenarioInfoSystem.QueueBattle(encounter);
            RandomNumber.Seed(seed);
            ScenarioInfoSystem.PrepareNextBattle();
            // The field scene comes up first and its menu is closed; BattleScene is then pushed
            // directly on the stack and given 600 frames to become active.
            yield return GameHost.StartScene(new IdleScene());
            yield return _CloseMenu();
            GameHost.Stack.Push(new BattleScene());
            yield return GameHost.Until(() => GameHost.Top is BattleScene && GameHost.Top.IsActive(), 600, "battle scene");
        }

        /// <summary>
        /// Plays the battle until done, each hero taking the command on the first target; at each turn, checks that
        /// the creature acting has the highest initiative.
        /// </summary>
        private static IEnumerator _Fight(int command, Func<bool> done)
        {
            // Tracks whether the previous frame was already awaiting a command, so the initiative
            // check runs once per turn, on the frame the turn begins.
            bool awaiting = false;
            for (int frame = 0; !done(); frame++)
            {
                // The fight fails after 7200 frames without reaching the done condition.
                Assert.True(frame < 7200, "the battle did not get there");
                if (CombatEngine.Phase == CombatPhase.AwaitCommand && !awaiting)
                {
                    Assert.Equal(_Combatants().Max(c => c.Initiative), CombatEngine.CurrentCreature.Initiative);
                }
                awaiting = CombatEngine.Phase == CombatPhase.AwaitCommand;
                // On the action menu the cursor steps down until it reaches the command, for
                // example twice for DEFEND; any other shown menu, a target menu or a report, is
                // confirmed with A, which takes the first target.
                if (_MenuShown() && _MenuText().StartsWith("Attack") && DialogSystem.GetCursorIndex() < command)
                {
                    yield return _Cursor(-1);
                }
                else if (_MenuShown())
                {
                    _Tick(0, A);
                }
                yield return null;
            }
        }

        private static IEnumerator _Menu(string text)
        {
            // Waits up to 1800 frames for a settled menu whose text matches exactly.
            return GameHost.Until(() => _MenuShown() && _MenuText() == text, 1800, "menu " + text);
        }

        /// <summary>Closes a menu that an earlier scene left open (a battle never leaves with its menu open).</summary>
        private static IEnumerator _CloseMenu()
        {
            // The menu is closed and given 60 frames to report itself closed.
            DialogSystem.CloseDialog(DialogTypes.TextMenu, Vector2.Zero);
            yield return GameHost.Until(() => DialogSystem.IsDialogClosed(DialogTypes.TextMenu), 60, "menu closed");
        }

        /// <summary>Moves the menu's cursor and waits until it has got there.</summary>
        private static IEnumerator _Cursor(float stickY)
        {
            // The stick is held for one tick, a frame passes, and then the helper waits up to 60
            // frames for DialogSystem to accept input again.
            _Tick(stickY);
            yield return null;
            yield return GameHost.Until(() => DialogSystem.DialogInputEnabled, 60, "cursor");
        }

        private static bool _MenuShown()
        {
            // A menu still opening or closing does not count as shown.
            return DialogSystem.IsDialogOpen(DialogTypes.TextMenu) && !DialogSystem.IsDialogTransitioning(DialogTypes.TextMenu);
        }

        private static string _MenuText()
        {
            // The last non-template object with a FontMenuComponent is taken as the current menu;
            // null is returned when there is none.
            T2DSceneObject menu = TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>().FindLast(o => !o.IsTemplate && o.Components.FindComponent<FontMenuComponent>() != null);
            return menu == null ? null : menu.Components.FindComponent<FontMenuComponent>().Text;
        }

        /// <summary>The texts shown: dialogs and damage numbers.</summary>
        private static List<string> _Texts()
        {
            // Templates are skipped, so only texts placed in the scene are returned, including the
            // damage numbers made from the damageDisplay template.
            return TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>()
                .Where(o => !o.IsTemplate && o.Components.FindComponent<SpriteFontComponent>() != null)
                .Select(o => o.Components.FindComponent<SpriteFontComponent>().Text).ToList();
        }

        private static void _Tick(float stickY, params int[] buttons)
        {
            // The horizontal stick stays at zero; only the vertical value and the buttons are sent
            // for one tick.
            GameHost.Tick(GameHost.MoveOf(0, stickY, buttons));
        }

        private static IEnumerable<CreatureInstance> _Combatants()
        {
            // Heroes come first, then monsters.
            return CombatEngine.PlayerCombatants.Concat(CombatEngine.MonsterCombatants);
        }

        private static SoundDefs _Music()
        {
            // Reads SoundSystem's private static _lastMusic by reflection.
            return (SoundDefs)typeof(SoundSystem).GetField("_lastMusic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>How full the meter's bar is drawn (its fill against the meter's width).</summary>
        private static float _Fill(CreatureInstance creature, string meterField)
        {
            // Both fields are read by reflection; a fill 50 wide on a meter 100 wide gives 0.5.
            BattleMeterComponent meter = (BattleMeterComponent)typeof(CreatureInstance).GetField(meterField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(creature);
            T2DSceneObject fill = (T2DSceneObject)typeof(BattleMeterComponent).GetField("_meterFillInstance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meter);
            return fill.Size.X / meter.SceneObject.Size.X;
        }

        /// <summary>
        /// What the levels HeroAvatars and the battlegrounds hold and the battle code finds by name: an avatar
        /// template per creature, the HP and MP meters, the markers, the damage number and the particle effects.
        /// </summary>
        private static void _RegisterBattleLevel()
        {
            if (_levelRegistered)
            {
                return;
            }
            _levelRegistered = true;

            // One 64 by 64 avatar template per CreatureTypes value, named by that creature's
            // AvatarTemplate, with every animation scale set to 1.
            for (int type = 0; type < (int)CreatureTypes.MAX; type++)
            {
                T2DAnimatedSprite avatar = new T2DAnimatedSprite();
                avatar.Name = EntityDatabase.GetCreature((CreatureTypes)type).AvatarTemplate;
                avatar.Size = new Vector2(64, 64);
                avatar.IsTemplate = true;
                CombatAvatarComponent animations = new CombatAvatarComponent();
                animations.IdleAnimationScale = animations.AttackAnimationScale = animations.MagicAnimationScale = 1.0f;
                animations.DamagedAnimationScale = animations.DeathAnimationScale = 1.0f;
                avatar.Components.AddComponent(animations);
                TorqueObjectDatabase.Instance.Register(avatar);
            }

            // The HP and MP meter templates are 100 by 8, and their fill and back-fill templates
            // are named after them with "Fill" and "FillBack" added.
            foreach (string name in new string[] { "hpMeterBase", "mpMeterBase" })
            {
                T2DStaticSprite meterBase = GameHost.Sprite(name, new Vector2(100, 8));
                meterBase.IsTemplate = true;
                BattleMeterComponent meter = new BattleMeterComponent();
                meter.FillRate = 1.0f;
                meter.MeterFillTemplate = GameHost.Sprite(name + "Fill", new Vector2(100, 8));
                meter.MeterFillBackTemplate = GameHost.Sprite(name + "FillBack", new Vector2(100, 8));
                meterBase.Components.AddComponent(meter);
                TorqueObjectDatabase.Instance.Register(meterBase);
            }

            // The two markers are registered as ordinary objects, not templates, and the battle
            // code finds them by name.
            TorqueObjectDatabase.Instance.Register(GameHost.Sprite("activeCombatant", new Vector2(64, 64)));
            TorqueObjectDatabase.Instance.Register(GameHost.Sprite("currentTarget", new Vector2(64, 64)));

            // The damage-number template draws its text with the test font and starts empty.
            T2DStaticSprite damage = GameHost.Sprite("damageDisplay", new Vector2(64, 32));
            damage.IsTemplate = true;
            DamageDisplayComponent number = new DamageDisplayComponent();
            number.FontPath = "Fonts/TestFont";
            number.Text = "";
            damage.Components.AddComponent(number);
            TorqueObjectDatabase.Instance.Register(damage);

            // The effect names are attackEffect plus four spells at three levels each, for example
            // fireWave1Effect, making 13 in all.
            List<string> effects = new List<string> { "attackEffect" };
            foreach (string spell in new string[] { "fireWave", "stoneStrike", "waterBlast", "heal" })
            {
                for (int level = 1; level <= 3; level++)
                {
                    effects.Add(spell + level + "Effect");
                }
            }
            foreach (string name in effects)
            {
                T2DParticleEffect effect = new T2DParticleEffect();
                effect.Name = name;
                TorqueObjectDatabase.Instance.Register(effect);
            }
        }

        #endregion
    }
}
