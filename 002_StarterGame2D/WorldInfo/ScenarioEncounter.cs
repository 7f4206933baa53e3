/*
 * Describes one encounter in a scenario: a name, whether it is random or a boss fight, and a list
 * of enemy creature data that grows as creature types are looked up in the entity database.
 */
using System.Collections.Generic;
using StarterGame2D.Entities;

namespace StarterGame2D.WorldInfo
{
    public class ScenarioEncounter
    {
        string _name;
        bool _bIsRandomEncounter;
        bool _bIsBossEncounter;
        List<CreatureData> _enemies;
 
        public ScenarioEncounter(string name, bool bIsRandom, bool bIsBoss)
        {
            _name = name;
            _bIsRandomEncounter = bIsRandom;
            _bIsBossEncounter = bIsBoss;
            _enemies = new List<CreatureData>(8);
        }
        public string Name
        {
            get
            {
                return _name;
            }
        }

        public bool IsRandom
        {
            get
            {
                return _bIsRandomEncounter;
            }
        }
        public bool IsBoss
        {
            get
            {
                return _bIsBossEncounter;
            }
        }
        /// <summary>
        /// Returns the live list, so changes made by callers alter this encounter.
        /// </summary>
        public List<CreatureData> EnemyList
        {
            get
            {
                return _enemies;
            }
        }
        public void AddEnemy(CreatureTypes enemyType)
        {
            CreatureData enemy = EntityDatabase.GetCreature(enemyType);
            // Appends without checking for duplicates: each call adds one enemy, so adding a type
            // twice gives two entries.
            _enemies.Add(enemy);
        }
    }
}
