using System.Collections.Generic;

namespace ExtensionLib.Utilities.DebugMenu
{
    public class DebugMenuEntry
    {
        private string m_Name;
        private string m_Value;

        public DebugMenuEntry(string name, string value)
        {
            m_Name = name;
            m_Value = value;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Value
        {
            get { return m_Value; }
        }
    }

    /// <summary>
    /// A list of entries shown with DebugText; up and down move the cursor, left and right jump to the first
    /// and last entry, decide selects the entry under the cursor.
    /// </summary>
    public class DebugMenu
    {
        private List<DebugMenuEntry> m_EntryList;
        private int m_CurrentIndex = 0;
        private bool m_bDecided = false;

        public DebugMenu(int capacity)
        {
            m_EntryList = new List<DebugMenuEntry>(capacity);
        }

        public void AddEntry(DebugMenuEntry entry)
        {
            m_EntryList.Add(entry);
        }

        public void PressUp()
        {
            // Adding Count first keeps the value non-negative: with 4 entries, up from 0 gives (0
            // + 4 - 1) % 4 = 3. The menu needs at least one entry here and in PressDown, or the
            // modulo divides by zero.
            m_CurrentIndex = (m_CurrentIndex + m_EntryList.Count - 1) % m_EntryList.Count;
        }

        public void PressDown()
        {
            m_CurrentIndex = (m_CurrentIndex + 1) % m_EntryList.Count;
        }

        public void PressLeft()
        {
            m_CurrentIndex = 0;
        }

        public void PressRight()
        {
            m_CurrentIndex = m_EntryList.Count - 1;
        }

        public void PressDecide()
        {
            m_bDecided = true;
        }

        /// <summary>
        /// Shows the menu; answers true once after PressDecide.
        /// </summary>
        public bool Update()
        {
            for (int i = 0; i < m_EntryList.Count; ++i)
            {
                DebugText.Output("{0} {1} {2}", (i == m_CurrentIndex) ? ">" : " ", m_EntryList[i].Name, m_EntryList[i].Value);
            }

            // The flag is cleared as it is read, so one PressDecide gives exactly one true.
            bool bDecided = m_bDecided;
            m_bDecided = false;
            return bDecided;
        }

        public string GetSelectedEntry()
        {
            // Answers the entry's name, not its value.
            return m_EntryList[m_CurrentIndex].Name;
        }
    }
}
