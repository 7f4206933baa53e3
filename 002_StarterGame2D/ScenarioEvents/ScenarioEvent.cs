/*
 * A named sequence of scenario steps, run one at a time in the order they were added. Each step is
 * activated just before its first update and deactivated once its update reports done, and the
 * sequence is done when no step is left.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace StarterGame2D.ScenarioEvents
{
    public class ScenarioEvent
    {
        private string _name;
        private List<ScenarioEventEntry> _entries;
        private int _currEntry;
        private bool _entryActive;

        public ScenarioEvent(string name)
        {
            _name = name;
            _entries = new List<ScenarioEventEntry>(16);
        }

        public string Name
        {
            get { return _name; }
        }

        public void AddEntry(ScenarioEventEntry entry)
        {
            _entries.Add(entry);
        }

        /// <summary>
        /// Rewinds to the first step; the steps themselves are not reset here.
        /// </summary>
        public void Reset()
        {
            _currEntry = 0;
            _entryActive = false;
        }

        // Runs the current entry; one entry finishes at most per update
        public void Update(GameTime gameTime)
        {
            if (IsDone())
            {
                return;
            }

            // IsDone has already returned for an empty list or a finished sequence, so this index
            // is in range.
            ScenarioEventEntry entry = _entries[_currEntry];
            if (!_entryActive)
            {
                entry.Activate();
                _entryActive = true;
            }
            if (entry.Update(gameTime))
            {
                entry.Deactivate();
                _entryActive = false;
                _currEntry++;
            }
        }

        public bool IsDone()
        {
            return _currEntry >= _entries.Count;
        }
    }
}
