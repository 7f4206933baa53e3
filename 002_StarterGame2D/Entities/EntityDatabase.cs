/*
 * Builds and holds static lookup tables of spells, spices, creatures, quest items and scenarios.
 * Each table is a fixed-size array indexed by an enum value or world location and sized by that
 * enum's MAX entry. Initialize fills them in order, spells first, because spices and enemy
 * creatures fetch spells with GetSpell while they are built; building spells later would leave
 * those lookups null. Each Add method stores an entry at the slot named by the entry's own type,
 * so a later entry of the same type replaces the earlier one. A type that is never added reads
 * back as null, and so does every slot until Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace StarterGame2D.Entities
{
  public class EntityDatabase
  {
    //Hero IDs
    public const string HERO_ID = "Hero";
    public const string SIDEKICK_ID = "Sidekick";
    public const string VIXEN_ID = "Vixen";

    /// <summary>
    /// Must run before any Get call. Calling it again builds new objects for every entry and
    /// replaces the stored ones.
    /// </summary>
    public static void Initialize()
    {
      _CreateSpellData();
      _CreateSpiceData();
      _CreateEntityData();
      _CreateQuestItemData();
      _CreateScenarioData();
    }

    //Creature data
    static CreatureData[] _creatureList = new CreatureData[(int)CreatureTypes.MAX];
    /// <summary>
    /// Returns null for a creature type not added in _CreateEntityData; a value outside 0..MAX-1,
    /// including MAX itself, throws IndexOutOfRangeException.
    /// </summary>
    public static CreatureData GetCreature(CreatureTypes type)
    {
      return _creatureList[(int)type];
    }

    private static void AddToCreatureList(CreatureData creature)
    {
      // The slot comes from the creature's own Type, so adding two creatures with one type keeps
      // only the last.
      _creatureList[(int)creature.Type] = creature;
    }

    //Spell data
    static SpellData[] _spellList = new SpellData[(int)SpellTypes.MAX];
    /// <summary>
    /// Same rules as GetCreature: null for types never added, and an exception for MAX or anything
    /// beyond it.
    /// </summary>
    public static SpellData GetSpell(SpellTypes type)
    {
      return _spellList[(int)type];
    }

    private static void AddToSpellList(SpellData spell)
    {
      // The slot is spell.Type; the order of calls in _CreateSpellData does not affect placement.
      _spellList[(int)spell.Type] = spell;
    }

    //Spice Data
    static SpiceData[] _spiceList = new SpiceData[(int)SpiceTypes.MAX];
    public static SpiceData GetSpice(SpiceTypes type)
    {
      return _spiceList[(int)type];
    }

    private static void AddToSpiceList(SpiceData spice)
    {
      // The slot is spice.Type, so the order of entries inside _CreateSpiceData does not matter
      // for lookup.
      _spiceList[(int)spice.Type] = spice;
    }

    //Scenario Data
    static ScenarioData[] _scenarioList = new ScenarioData[(int)WorldInfo.WorldLocation.MAX];
    /// <summary>
    /// Looked up by location, not by the numeric id passed as the first ScenarioData constructor
    /// argument.
    /// </summary>
    public static ScenarioData GetScenario(WorldInfo.WorldLocation location)
    {
      return _scenarioList[(int)location];
    }

    private static void AddToScenarioList(ScenarioData scenario)
    {
      // The slot comes from scenario.Location; the 0..4 ids given to the constructors play no part
      // in placement.
      _scenarioList[(int)scenario.Location] = scenario;
    }

    //Quest Item Data
    static QuestItemData[] _questItemList = new QuestItemData[(int)QuestItemTypes.MAX];
    public static QuestItemData GetQuestItem(QuestItemTypes type)
    {
      return _questItemList[(int)type];
    }

    private static void AddToQuestItemList(QuestItemData questItem)
    {
      // The slot is questItem.Type; any QuestItemTypes value not listed in _CreateQuestItemData
      // stays null.
      _questItemList[(int)questItem.Type] = questItem;
    }

    /// <summary>
    /// Party members are built with HeroData.Create and given per-level bonus tables. Enemies are
    /// built with CreatureData.Create and get their spells from the spell table, which is why this
    /// runs after _CreateSpellData.
    /// </summary>
    private static void _CreateEntityData()
    {
      //Create party members
      ExperienceTable exp = new ExperienceTable();
      // Each of the five bonus tables holds 20 integers. This hero's HP entries alternate 10 and
      // 15, for a total of 250 over the whole table.
      exp.HPBonusTable = new int[] { 10, 15, 10, 15, 10, 15, 10, 15, 10, 15, 10, 15, 10, 15, 10, 15, 10, 15, 10, 15 };
      exp.MPBonusTable = new int[] { 5, 6, 6, 5, 6, 6, 5, 6, 6, 5, 6, 6, 5, 6, 6, 5, 6, 6, 5, 6 };
      exp.AttackBonusTable = new int[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2, 1, 1, 2, 1, 1, 2, 1, 1, 2, 1 };
      exp.DefenseBonusTable = new int[] { 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1 };
      exp.AgilityBonusTable = new int[] { 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1 };

      // The three party members share the same base numbers except the second one, which is 50
      // here and 30 for the other two. They differ mainly in their bonus tables and their field
      // and battle templates.
      CreatureData entityData = HeroData.Create(CreatureTypes.Hero, "Jack", "blacknight_fieldTemplate", exp, 60, 50, 10, 10, 10, ElementalAffinity.None, "blacknightTemplate");
      AddToCreatureList(entityData);

      exp = new ExperienceTable();
      // This hero's HP pattern 10, 12, 12 totals 226 over 20 entries, against 250 for the first
      // hero and 227 for the third.
      exp.HPBonusTable = new int[] { 10, 12, 12, 10, 12, 12, 10, 12, 12, 10, 12, 12, 10, 12, 12, 10, 12, 12, 10, 12 };
      exp.MPBonusTable = new int[] { 6, 5, 6, 5, 6, 6, 5, 6, 6, 6, 5, 6, 5, 6, 6, 5, 6, 6, 5, 6 };
      exp.AttackBonusTable = new int[] { 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1 };
      exp.DefenseBonusTable = new int[] { 2, 1, 1, 1, 2, 1, 2, 1, 2, 1, 1, 1, 2, 1, 2, 1, 2, 1, 1, 1 };
      exp.AgilityBonusTable = new int[] { 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1 };

      entityData = HeroData.Create(CreatureTypes.Sidekick, "Denny", "gswordsman_fieldTemplate", exp, 60, 30, 10, 10, 10, ElementalAffinity.None, "gswordsmanTemplate");
      AddToCreatureList(entityData);

      exp = new ExperienceTable();
      exp.HPBonusTable = new int[] { 11, 11, 12, 11, 11, 12, 11, 11, 12, 11, 11, 12, 11, 11, 12, 11, 11, 12, 11, 12 };
      // Alternating 5 and 7 gives an MP total of 120, while the MP tables of the other two heroes
      // each total 113.
      exp.MPBonusTable = new int[] { 5, 7, 5, 7, 5, 7, 5, 7, 5, 7, 5, 7, 5, 7, 5, 7, 5, 7, 5, 7 };
      exp.AttackBonusTable = new int[] { 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1 };
      exp.DefenseBonusTable = new int[] { 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 2, 1, 1 };
      // This agility table is the same sequence as the second hero's defense table, so that spread
      // goes to agility here.
      exp.AgilityBonusTable = new int[] { 2, 1, 1, 1, 2, 1, 2, 1, 2, 1, 1, 1, 2, 1, 2, 1, 2, 1, 1, 1 };

      entityData = HeroData.Create(CreatureTypes.Vixen, "Freya", "burra_fieldTemplate", exp, 60, 30, 10, 10, 10, ElementalAffinity.None, "burraTemplate");
      AddToCreatureList(entityData);

      //Create enemies
      entityData = CreatureData.Create(CreatureTypes.Goblin, "Goblin", 50, 40, 7, 7, 10, ElementalAffinity.Stone, "goblinTemplate", 50, .5f);
      // GetSpell returns a filled entry here only because _CreateSpellData has already run;
      // otherwise null would be passed to the creature's spell list.
      entityData.AddToSpellList(GetSpell(SpellTypes.StoneStrike1));
      AddToCreatureList(entityData);

      entityData = CreatureData.Create(CreatureTypes.StrongGoblin, "Raging Goblin", 120, 55, 12, 12, 12, ElementalAffinity.Fire, "goblin2Template", 150, 1f);
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave1));
      AddToCreatureList(entityData);

      entityData = CreatureData.Create(CreatureTypes.Ogre, "Ogre", 350, 70, 16, 14, 13, ElementalAffinity.Fire, "ogreTemplate", 800, 5f);
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave1));
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave2));
      AddToCreatureList(entityData);

      // This enemy gets a healing spell rather than an attack matching its Stone affinity.
      entityData = CreatureData.Create(CreatureTypes.Troll, "Rock Troll", 200, 50, 14, 14, 12, ElementalAffinity.Stone, "trollTemplate", 450, 1.5f);
      entityData.AddToSpellList(GetSpell(SpellTypes.Heal1));
      AddToCreatureList(entityData);

      // This enemy combines two water attack tiers with a heal, and has the highest fifth base
      // number (25) outside the last two enemies.
      entityData = CreatureData.Create(CreatureTypes.EnemyVixen, "Mysterious Woman", 300, 65, 16, 15, 25, ElementalAffinity.Water, "burraEnemyTemplate", 1000, 15f);
      entityData.AddToSpellList(GetSpell(SpellTypes.WaterBlast1));
      entityData.AddToSpellList(GetSpell(SpellTypes.WaterBlast2));
      entityData.AddToSpellList(GetSpell(SpellTypes.Heal1));
      AddToCreatureList(entityData);

      entityData = CreatureData.Create(CreatureTypes.SpiceLord1, "Rune Lord Fixer", 1000, 100, 23, 20, 40, ElementalAffinity.None, "spicelord1Template", 6000, 25f);
      entityData.AddToSpellList(GetSpell(SpellTypes.StoneStrike1));
      entityData.AddToSpellList(GetSpell(SpellTypes.StoneStrike2));
      entityData.AddToSpellList(GetSpell(SpellTypes.WaterBlast1));
      entityData.AddToSpellList(GetSpell(SpellTypes.WaterBlast2));
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave1));
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave2));
      AddToCreatureList(entityData);

      entityData = CreatureData.Create(CreatureTypes.SpiceLord2, "Rune Lord Maximus", 2000, 130, 26, 24, 90, ElementalAffinity.None, "spiceLord2Template", 10000, 30f);
      entityData.AddToSpellList(GetSpell(SpellTypes.StoneStrike2));
      entityData.AddToSpellList(GetSpell(SpellTypes.StoneStrike3));
      entityData.AddToSpellList(GetSpell(SpellTypes.WaterBlast2));
      entityData.AddToSpellList(GetSpell(SpellTypes.WaterBlast3));
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave2));
      entityData.AddToSpellList(GetSpell(SpellTypes.FireWave3));
      AddToCreatureList(entityData);
    }

    /// <summary>
    /// Each element has three tiers with the same scaling: intensity 1.25, 2.0 and 3.25 paired with
    /// the numeric argument 15, 30 and 60. Heal tiers use intensity 1.0, 2.0 and 3.0 with 12, 25
    /// and 40.
    /// </summary>
    private static void _CreateSpellData()
    {
      // The local variable is reused, but every spell receives a newly constructed action, so no
      // two SpellData entries share an action object.
      Combat.Actions.CombatAction spellAction = new Combat.Actions.AttackAction(false, "fireWave1Effect", ElementalAffinity.Fire);
      spellAction.Intensity = 1.25f;
      SpellData spellData = new SpellData(SpellTypes.FireWave1, "Fire Wave I", 15, ElementalAffinity.Fire, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "fireWave2Effect", ElementalAffinity.Fire);
      spellAction.Intensity = 2.0f;
      spellData = new SpellData(SpellTypes.FireWave2, "Fire Wave II", 30, ElementalAffinity.Fire, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "fireWave3Effect", ElementalAffinity.Fire);
      // Tier III has 2.6 times the intensity of tier I (3.25 against 1.25) for 4 times the numeric
      // argument (60 against 15).
      spellAction.Intensity = 3.25f;
      spellData = new SpellData(SpellTypes.FireWave3, "Fire Wave III", 60, ElementalAffinity.Fire, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "stoneStrike1Effect", ElementalAffinity.Stone);
      spellAction.Intensity = 1.25f;
      spellData = new SpellData(SpellTypes.StoneStrike1, "Stone Strike I", 15, ElementalAffinity.Stone, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "stoneStrike2Effect", ElementalAffinity.Stone);
      spellAction.Intensity = 2.0f;
      spellData = new SpellData(SpellTypes.StoneStrike2, "Stone Strike II", 30, ElementalAffinity.Stone, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "stoneStrike3Effect", ElementalAffinity.Stone);
      spellAction.Intensity = 3.25f;
      spellData = new SpellData(SpellTypes.StoneStrike3, "Stone Strike III", 60, ElementalAffinity.Stone, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "waterBlast1Effect", ElementalAffinity.Water);
      spellAction.Intensity = 1.25f;
      spellData = new SpellData(SpellTypes.WaterBlast1, "Water Blast I", 15, ElementalAffinity.Water, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "waterBlast2Effect", ElementalAffinity.Water);
      spellAction.Intensity = 2.0f;
      spellData = new SpellData(SpellTypes.WaterBlast2, "Water Blast II", 30, ElementalAffinity.Water, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.AttackAction(false, "waterBlast3Effect", ElementalAffinity.Water);
      spellAction.Intensity = 3.25f;
      spellData = new SpellData(SpellTypes.WaterBlast3, "Water Blast III", 60, ElementalAffinity.Water, spellAction);
      AddToSpellList(spellData);

      // Heal actions take only an effect name; their affinity is given as None on the SpellData
      // instead.
      spellAction = new Combat.Actions.HealAction("heal1Effect");
      spellAction.Intensity = 1.0f;
      spellData = new SpellData(SpellTypes.Heal1, "Heal I", 12, ElementalAffinity.None, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.HealAction("heal2Effect");
      spellAction.Intensity = 2.0f;
      spellData = new SpellData(SpellTypes.Heal2, "Heal II", 25, ElementalAffinity.None, spellAction);
      AddToSpellList(spellData);

      spellAction = new Combat.Actions.HealAction("heal3Effect");
      spellAction.Intensity = 3.0f;
      spellData = new SpellData(SpellTypes.Heal3, "Heal III", 40, ElementalAffinity.None, spellAction);
      AddToSpellList(spellData);
    }

    private static void _CreateSpiceData()
    {
      // The three integers favour the element's own position: fire spices lead in the first (5, 3,
      // 2 down the three spices), stone in the second and water in the third, with the same 5, 3,
      // 2 spread.
      SpiceData spice = new SpiceData(SpiceTypes.Fiji, "Jani", ElementalAffinity.Fire, 5, 2, 1);
      spice.AddSpell(GetSpell(SpellTypes.FireWave1), 10f);
      spice.AddSpell(GetSpell(SpellTypes.FireWave2), 5.0f);
      spice.AddSpell(GetSpell(SpellTypes.FireWave3), 1.0f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.RedZonePlus, "Explosion", ElementalAffinity.Fire, 3, 1, 0);
      spice.AddSpell(GetSpell(SpellTypes.FireWave1), 5f);
      spice.AddSpell(GetSpell(SpellTypes.FireWave2), 1f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.RedZone, "Burn", ElementalAffinity.Fire, 2, 0, 0);
      spice.AddSpell(GetSpell(SpellTypes.FireWave1), 1f);
      AddToSpiceList(spice);

      // Stone spices mirror the fire set with the leading value moved to the second integer: 2, 5,
      // 1 against 5, 2, 1.
      spice = new SpiceData(SpiceTypes.Denali, "Delena", ElementalAffinity.Stone, 2, 5, 1);
      spice.AddSpell(GetSpell(SpellTypes.StoneStrike1), 10f);
      spice.AddSpell(GetSpell(SpellTypes.StoneStrike2), 5.0f);
      spice.AddSpell(GetSpell(SpellTypes.StoneStrike3), 1.0f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.HighEndurancePlus, "Mountain", ElementalAffinity.Stone, 1, 3, 0);
      spice.AddSpell(GetSpell(SpellTypes.StoneStrike1), 5f);
      spice.AddSpell(GetSpell(SpellTypes.StoneStrike2), 1f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.HighEndurance, "Stone", ElementalAffinity.Stone, 0, 2, 0);
      spice.AddSpell(GetSpell(SpellTypes.StoneStrike1), 1f);
      AddToSpiceList(spice);

      spice = new SpiceData(SpiceTypes.Matterhorn, "Dagny", ElementalAffinity.Water, 2, 1, 5);
      spice.AddSpell(GetSpell(SpellTypes.WaterBlast1), 10f);
      spice.AddSpell(GetSpell(SpellTypes.WaterBlast2), 5.0f);
      spice.AddSpell(GetSpell(SpellTypes.WaterBlast3), 1.0f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.PureSportPlus, "Storm", ElementalAffinity.Water, 1, 0, 3);
      spice.AddSpell(GetSpell(SpellTypes.WaterBlast1), 5f);
      spice.AddSpell(GetSpell(SpellTypes.WaterBlast2), 1f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.PureSport, "Aqua", ElementalAffinity.Water, 0, 0, 2);
      spice.AddSpell(GetSpell(SpellTypes.WaterBlast1), 1f);
      AddToSpiceList(spice);

      // The spices with affinity None carry the heal tiers. Their first integer is 0 and the other
      // two are equal: 3/3, 2/2 and 1/1.
      spice = new SpiceData(SpiceTypes.Cyprus, "Vallie", ElementalAffinity.None, 0, 3, 3);
      spice.AddSpell(GetSpell(SpellTypes.Heal1), 10f);
      spice.AddSpell(GetSpell(SpellTypes.Heal2), 5.0f);
      spice.AddSpell(GetSpell(SpellTypes.Heal3), 1.0f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.ClassicScentPlus, "Restoration", ElementalAffinity.None, 0, 2, 2);
      spice.AddSpell(GetSpell(SpellTypes.Heal1), 5f);
      spice.AddSpell(GetSpell(SpellTypes.Heal2), 1f);
      AddToSpiceList(spice);
      spice = new SpiceData(SpiceTypes.ClassicScent, "Solace", ElementalAffinity.None, 0, 1, 1);
      spice.AddSpell(GetSpell(SpellTypes.Heal1), 1f);
      AddToSpiceList(spice);
    }

    /// <summary>
    /// Six entries in all: four event-clear markers followed by two goblin items.
    /// </summary>
    private static void _CreateQuestItemData()
    {
      AddToQuestItemList(new QuestItemData(QuestItemTypes.FirstEventClear, ""));
      AddToQuestItemList(new QuestItemData(QuestItemTypes.SecondEventClear, ""));
      AddToQuestItemList(new QuestItemData(QuestItemTypes.ThirdEventClear, ""));
      AddToQuestItemList(new QuestItemData(QuestItemTypes.FourthEventClear, ""));

      AddToQuestItemList(new QuestItemData(QuestItemTypes.GoblinPoetry, "Erotic Goblin Poetry"));
      AddToQuestItemList(new QuestItemData(QuestItemTypes.GoblinPicture, "Suggestive Goblin Picture Scrolls"));
    }

    /// <summary>
    /// Builds five scenarios, one per location used here. Each gets battle and field scene paths,
    /// music, a start position, an initial event name, a random battle chance and a transition
    /// style. The location's ScenarioSettings class then adds encounters and events before the
    /// scenario is stored.
    /// </summary>
    private static void _CreateScenarioData()
    {
      List<WorldInfo.ScenarioEncounter> tempEncounters = new List<WorldInfo.ScenarioEncounter>(4);

      WorldInfo.ScenarioEncounter encounter = new WorldInfo.ScenarioEncounter("Random1", true, false);
      encounter.AddEnemy(CreatureTypes.Goblin);
      encounter.AddEnemy(CreatureTypes.Goblin);
      tempEncounters.Add(encounter);

      encounter = new WorldInfo.ScenarioEncounter("Random2", true, false);
      encounter.AddEnemy(CreatureTypes.Goblin);
      encounter.AddEnemy(CreatureTypes.Goblin);
      encounter.AddEnemy(CreatureTypes.Goblin);
      tempEncounters.Add(encounter);

      encounter = new WorldInfo.ScenarioEncounter("Random3", true, false);
      encounter.AddEnemy(CreatureTypes.Goblin);
      encounter.AddEnemy(CreatureTypes.Goblin);
      encounter.AddEnemy(CreatureTypes.Goblin);
      encounter.AddEnemy(CreatureTypes.Goblin);
      tempEncounters.Add(encounter);

      encounter = new WorldInfo.ScenarioEncounter("Unique1", false, false);
      encounter.AddEnemy(CreatureTypes.Goblin);
      tempEncounters.Add(encounter);

      //FijiBattle.txscene FijiField.txscene
      ScenarioData data = new ScenarioData(0, "The Goblins of Jani", WorldInfo.WorldLocation.FijiIsland);
      data.BattleMap = "data\\levels\\FijiBattle.txscene";
      data.FieldMap = "data\\levels\\FijiField.txscene";
      data.Music = Sound.SoundDefs.FijiFieldMusic;
      // Four scenarios start at (22, 820); only the forest scenario starts lower, at (22, 920).
      data.StartPosition = new Microsoft.Xna.Framework.Vector2(22.0f, 820.0f);
      data.InitialEvent = "Intro01";
      // Across the five scenarios this value is 8, 12, 9, 12 and 15, with the highest value in the
      // temple scenario.
      data.RandomBattleChance = 8;
      data.TransitionType = ScreenEffects.FullScreenTransitionType.Fiji;
      // Encounters and events are added after every field above is set and before the scenario is
      // stored in its slot.
      ScenarioSettings.FijiIslandScenario.AddEncounters(data);
      ScenarioSettings.FijiIslandScenario.AddEvents(data);
      AddToScenarioList(data);

      // The second Fiji scenario reuses the island's music, start position, initial event and
      // transition, but loads its own numbered scene files.
      data = new ScenarioData(1, "Guardian of the Jani Spice", WorldInfo.WorldLocation.FijiVillage);
      data.BattleMap = "data\\levels\\FijiBattle2.txscene";
      data.FieldMap = "data\\levels\\FijiField2.txscene";
      data.Music = Sound.SoundDefs.FijiFieldMusic;
      data.StartPosition = new Microsoft.Xna.Framework.Vector2(22.0f, 820.0f);
      data.InitialEvent = "Intro01";
      data.RandomBattleChance = 12;
      data.TransitionType = ScreenEffects.FullScreenTransitionType.Fiji;
      ScenarioSettings.FijiVillageScenario.AddEncounters(data);
      ScenarioSettings.FijiVillageScenario.AddEvents(data);
      AddToScenarioList(data);

      //DenaliBattle.txscene DenaliField.txscene
      data = new ScenarioData(2, "Into the Woods", WorldInfo.WorldLocation.DenaliForest);
      data.BattleMap = "data\\levels\\DenaliBattle.txscene";
      data.FieldMap = "data\\levels\\DenaliField.txscene";
      data.Music = Sound.SoundDefs.DenaliFieldMusic;
      data.InitialEvent = "Intro01";
      data.StartPosition = new Microsoft.Xna.Framework.Vector2(22.0f, 920.0f);
      data.RandomBattleChance = 9;
      data.TransitionType = ScreenEffects.FullScreenTransitionType.Denali;
      ScenarioSettings.DenaliForestScenario.AddEncounters(data);
      ScenarioSettings.DenaliForestScenario.AddEvents(data);
      AddToScenarioList(data);

      data = new ScenarioData(3, "Raw Deal", WorldInfo.WorldLocation.DenaliCenter);
      data.BattleMap = "data\\levels\\DenaliBattle2.txscene";
      data.FieldMap = "data\\levels\\DenaliField2.txscene";
      data.Music = Sound.SoundDefs.DenaliFieldMusic;
      data.InitialEvent = "Intro01";
      data.StartPosition = new Microsoft.Xna.Framework.Vector2(22.0f, 820.0f);
      data.RandomBattleChance = 12;
      data.TransitionType = ScreenEffects.FullScreenTransitionType.Denali;
      ScenarioSettings.DenaliCenterScenario.AddEncounters(data);
      ScenarioSettings.DenaliCenterScenario.AddEvents(data);
      AddToScenarioList(data);

      // The last scenario is stored at the CyprusTemple slot, so the order of these blocks does
      // not affect lookup.
      data = new ScenarioData(4, "From the Ashes", WorldInfo.WorldLocation.CyprusTemple);
      data.BattleMap = "data\\levels\\CyprusBattle.txscene";
      data.FieldMap = "data\\levels\\CyprusField.txscene";
      data.Music = Sound.SoundDefs.CyprusFieldMusic;
      data.InitialEvent = "Intro01";
      data.StartPosition = new Microsoft.Xna.Framework.Vector2(22.0f, 820.0f);
      data.RandomBattleChance = 15;
      data.TransitionType = ScreenEffects.FullScreenTransitionType.Cyprus;
      ScenarioSettings.CyprusTempleScenario.AddEncounters(data);
      ScenarioSettings.CyprusTempleScenario.AddEvents(data);
      AddToScenarioList(data);
    }
  }
}
