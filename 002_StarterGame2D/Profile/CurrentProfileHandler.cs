using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;


using ExtensionLib;
using StarterGame2D.WorldInfo;
using StarterGame2D.Entities;
using StarterGame2D.Combat;
using StarterGame2D.ScreenEffects;

namespace StarterGame2D.Profile
{
    /// <summary>
    /// This class handles the NEW states for a device handler and allows us to track the current profile
    /// </summary>
    public class CurrentProfileHandler
    {
        #region Constants

        /// <summary>
        /// 16384 bytes. WriteSaveData compares the device's FreeSpace against this before each file
        /// write.
        /// </summary>
        private const long MINIMUM_REQ_FREE_SPACE = 16384L; // This is the minimum/smallest possible save file ... 16 Kilobytes .. may need to increase later

        private const string TITLE_NAME = "Legend of the Rune Lords";

        #endregion

        #region Statuses

        // The gamer profile and information
        private enum GamerPrepStatus
        {
            None,
            BeginReadProfile,       // We have a gamer, so get the profile
            ReadingProfile,         // Waiting for the profile read to finish
            BeginChooseStorage,     // The profile is loaded, so choose the storage device
            ChoosingStorage,        // Waiting for the storage device selection to finish
            Done                    // The profile and the storage device are ready
        }
        /// <summary>
        /// Sequence is None → BeginReadProfile → ReadingProfile → BeginChooseStorage →
        /// ChoosingStorage → Done. Any failure in a completion callback sends it back to
        /// BeginReadProfile.
        /// </summary>
        private static GamerPrepStatus m_GamerPrepStatus;

        // The error status for the player
        private static GamerErrorStatus m_GamerErrorStatus;

        #endregion

        /// <summary>
        /// These fields are static even though the handler is created as an instance, so all state
        /// is shared process-wide.
        /// </summary>
        static SignedInGamer m_CurrentGamer;             // The current gamer (from a device)
        static GamerProfile m_CurrentGamerProfile;       // The current gamer's profile data
        static StorageDevice m_CurrentStorageDevice;     // The storage device (such as a memory unit) being used on this gamer
              
        static bool m_bProfileChangeDetected;            // Has the device profile changed since we last checked?

        /// <summary>
        /// This tells us if we are settging the profile or not
        /// </summary>
        static bool m_bProfileSettingEnabled;           

        /// <summary>
        /// Handles the creation
        /// </summary>
        public CurrentProfileHandler()
        {
            // We start the game up with the profile setting disabled
            // Enabled only goes on in certain screens (main pregame screen for one)
            m_bProfileSettingEnabled = false; 


            // For the sign in and signout of the profile this is the event listener
            SignedInGamer.SignedIn += SignInHandler;
            // Handlers are attached in the constructor and never detached, so creating a second
            // handler would add a second set of handlers.
            SignedInGamer.SignedOut += SignOutHandler;

            // Clear the gamer stuff right now
            ClearCurrentGamer();


            // Push the recording and playback handlers on our device, but only for the main input
            XInputRecordingDevice.FinishedInputRecordingDelegate += WriteInputRecording;
            // Recording and playback storage are routed through this class, so they share the
            // storage device and error state.
            XInputPlaybackDevice.StartInputPlaybackDelegate += LoadInputRecording;
        }

        /// <summary>
        /// Handles updates related to fetching profile and storage device information
        /// </summary>
        public void Update()
        {
            // First check what we're doing (since reading profile and selecting storage are two diff aysnc steps
            switch (m_GamerPrepStatus)
            {
                case GamerPrepStatus.BeginReadProfile:
                    m_GamerPrepStatus = GamerPrepStatus.ReadingProfile;
                    m_CurrentGamer.BeginGetProfile(ProfileReadCompleted, m_CurrentGamer);
                    break;
                // The Guide can show only one dialog at a time, so the selector waits in this
                // state until the Guide is closed.
                case GamerPrepStatus.BeginChooseStorage:
                    // Only continue if the guide isn't visible right now
                    if (Guide.IsVisible == false)
                    {
                        m_GamerPrepStatus = GamerPrepStatus.ChoosingStorage;
                        Guide.BeginShowStorageDeviceSelector(m_CurrentGamer.PlayerIndex, StorageSelectionCompleted, m_CurrentGamer);
                    }
                    break;
            }
        }

        /// <summary>
        /// This is called when the idle gamer profile handler finishes reading the gamer profile
        /// </summary>
        /// <param name="ar"></param>
        private void ProfileReadCompleted(IAsyncResult ar)
        {
            // Only if valid
            if (m_CurrentGamer != null)
            {
                try
                {
                    // Read the profile
                    m_CurrentGamerProfile = m_CurrentGamer.EndGetProfile(ar);
                }
                catch
                {
                    // A problem occured: this happens sometimes ... just going to retry anyway
                    m_CurrentGamerProfile = null;
                }

                // Restart this proceeding if this is the case
                if (m_CurrentGamerProfile == null)
                    m_GamerPrepStatus = GamerPrepStatus.BeginReadProfile;
                else
                    m_GamerPrepStatus = GamerPrepStatus.BeginChooseStorage;
            }
        }

        /// <summary>
        /// This is called when the idle gamer profile handler finishes choosing the storage device
        /// </summary>
        /// <param name="ar"></param>
        private void StorageSelectionCompleted(IAsyncResult ar)
        {
            // Only if we are valid
            if (m_CurrentGamer != null)
            {
                try
                {
                    // Get the storage device for this gamer
                    m_CurrentStorageDevice = Guide.EndShowStorageDeviceSelector(ar);

                }
                catch
                {
                    // A problem occured: start gamer profile handler over again
                    m_CurrentGamerProfile = null;
                }

                // Restart this proceeding if this is the case
                if (m_CurrentGamerProfile == null)
                    m_GamerPrepStatus = GamerPrepStatus.BeginReadProfile;
                else
                    m_GamerPrepStatus = GamerPrepStatus.Done;
            }
        }

        #region Profile settings enabling and profile assignment to devices 

        /// <summary>
        /// Call this C.S. function to allow us to dynamically assign a current gamer as we work through the
        /// game
        /// </summary>
        public static void EnableProfileAssignment()
        {
            // Only turns assignment on. Nothing here assigns a gamer until UpdateProfileAssignment
            // or a sign-in runs.
            m_bProfileSettingEnabled = true;
        }


        /// <summary>
        /// This is now a backup to enable profile assignment automatically if a valid profile hasnt
        /// already been detected and set (using the profile menu set)
        /// This will set the current gamer if there is only one person signed in
        /// this will reset the current gamer if there is only one person signed in as well
        /// </summary>
        public static void UpdateProfileAssignment()
        {
            // Only do this when the profile setting is enabled and we dont already have a profile
            // assigned to this game session
            if (m_bProfileSettingEnabled && CurrentGamer == null)
            {
                // Get the default deivce number (if it is valid)
                int deviceNum = GUICanvas.DeviceNumber;
                if (deviceNum < 0 || deviceNum >= 5)
                    deviceNum = -1;

                // No default device number
                if (deviceNum == -1)
                {
                    // Go by the first gamer signed in we find
                    SignedInGamer oneGamer = null;
                    foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                    {
                        if (gamer != null)
                        {
                            oneGamer = gamer;
                            break;
                        }
                    }

                    // Get this gamer and setup
                    if (oneGamer != null)
                        SetCurrentGamer(oneGamer);

                }
                else // Has a device number
                {
                    // Go by the only gamer signed in with that device number -- if we dont find one then do nothing
                    SignedInGamer oneGamer = null;
                    foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                    {
                        // If the device number match then we have a gamer
                        if (gamer != null && (int)gamer.PlayerIndex == deviceNum)
                        {
                            oneGamer = gamer;
                            break;
                        }
                    }

                    // Setup the current gamer now
                    if (oneGamer != null)
                        SetCurrentGamer(oneGamer);
                }
            }
        }

        #endregion


        #region Events (signin, signout)

        /// <summary>
        /// An event fired when a gamer signs in
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SignInHandler(Object sender, SignedInEventArgs e)
        {
            // Set that we have a change in profiles
            m_bProfileChangeDetected = true;

            // For the case where we havent explicitly specified a profile assignment this respects
            // the system but it implies that if we sign out, then sign in from a different device
            // we will prompt them
            UpdateProfileAssignment();

            // Refresh the profile display
            CurrentProfileUI.Reshow();
        }

        /// <summary>
        /// An event fired when a gamer signs out
        /// (will be signed out when using disconnect from live too)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SignOutHandler(Object sender, SignedOutEventArgs e)
        {
            // Set that we have a change in profiles
            m_bProfileChangeDetected = true;

            // Clear the gamer if this is it
            if (m_CurrentGamer == e.Gamer)
            {
                // Reset the current gamer
                ClearCurrentGamer();
            }

            // Refresh the profile display
            CurrentProfileUI.Reshow();
        }

        #endregion


        #region Current Gamer

        /// <summary>
        /// Call this to setup a new gamer
        /// This will also clear out the state of the profile loading for this device handler
        /// </summary>
        /// <param name="gamer"></param>
        public static void SetCurrentGamer(SignedInGamer gamer)
        {
            // Clear out the current gamer junk
            ClearCurrentGamer();

            // Update only if the gamer is valid
            if (gamer != null)
            {
                // Setup the new current gamer
                m_CurrentGamer = gamer;
                // Profile read and storage selection both start over for the new gamer.
                m_GamerPrepStatus = GamerPrepStatus.BeginReadProfile;
            }
        }

        /// <summary>
        /// Call this to clear out the current gamer (profile, storage) states
        /// </summary>
        public static void ClearCurrentGamer()
        {
            // Clear out the error status ... a clear reset is a clear reset
            ClearErrorStatus();

            // Reset the gamer stuff since we have a new current gamer (so we need to load a new profile
            m_GamerPrepStatus = GamerPrepStatus.None;
            m_CurrentGamer = null;
            m_CurrentGamerProfile = null;
            m_CurrentStorageDevice = null;
        }

        /// <summary>
        /// Clears the error status so that saving can be tried again
        /// </summary>
        public static void ClearErrorStatus()
        {
            // Clear the gamer error status so that we can try saving on the next frame if need be
            m_GamerErrorStatus = GamerErrorStatus.None;
        }

        /// <summary>
        /// We want to know if a gamer is signed in at all
        /// </summary>
        /// <returns></returns>
        public static bool GamerSignedIn()
        {
            return (CurrentGamer != null);
        }

        /// <summary>
        /// We want to know if a save file exists for a gamer
        /// </summary>
        /// <returns></returns>
        public static bool SaveDataExists()
        {
            // Does the save data for this gamer exist?
            bool bDataExists = false;

            // Make sure we are ready to make the read first
            if (GamerReadComplete == true && m_CurrentStorageDevice != null && m_CurrentStorageDevice.IsConnected == true)
            {
                // Setup the container and path
                StorageContainer container = m_CurrentStorageDevice.OpenContainer(TITLE_NAME);
                String filePath = Path.Combine(container.Path, "worldData.xml");

                // World data exist .. if we have made a save game file at least once
                if (File.Exists(filePath) == true)
                {
                    bDataExists = true;
                }

                // Dispose of the container when we're finished
                container.Dispose();
            }

            // Return if the data exists or not
            return bDataExists;
        }

        /// <summary>
        /// Reads gamer save data and loads it into the game
        /// </summary>
        public static void ReadGamerSaveData()
        {
            // Make sure we are ready to make the read first
            if (GamerReadComplete == true)
            {
                // Read in our world data
                WorldSaveData worldSaveData = ReadSaveData<WorldSaveData>("worldData.xml");
                if (worldSaveData != null)
                {
                    WorldInfoSystem.WorldSaveData = worldSaveData;
                }

                // Read in our party data
                List<PartyMemberSaveEntry> partySaveData = ReadSaveData<List<PartyMemberSaveEntry>>("partyMembers.xml");
                if (partySaveData != null)
                {
                    PartyInfoSystem.PartyMemberSaves = partySaveData; // Our save data is now set
                    PartyInfoSystem.InitializePartyFromSerialization(); // This will make the party class based on the party member save data
                }

                // Read in our spice packs
                List<SpiceTypes> spiceData = ReadSaveData<List<SpiceTypes>>("partySpice.xml");
                if (spiceData != null)
                {
                    PartyInfoSystem.PartySpiceTypes = spiceData;
                }

                // Read in our key item data
                // Already done in worldDataSave
            }
        }

        /// <summary>
        /// Readies the intro demo for the player
        /// </summary>
        public static void ReadTrialSaveData()
        {
            // Make sure we are ready to make the read first
            if (GamerReadComplete == true)
            {
                // Reset the party first
                PartyInfoSystem.ResetParty();


                // World Data Reading Setup
                WorldInfoSystem.DefaultWorldLocationSelection = WorldLocation.FijiVillage;
                WorldInfoSystem.SetCleared(WorldLocation.FijiIsland);
                WorldInfoSystem.SetUnlocked(WorldLocation.FijiIsland);
                WorldInfoSystem.SetUnlocked(WorldLocation.FijiVillage);

                WorldInfoSystem.SetFound(QuestItemTypes.FirstEventClear);
                WorldInfoSystem.SetFound(QuestItemTypes.GoblinPicture);
                WorldInfoSystem.SetFound(QuestItemTypes.GoblinPoetry);

                // Add our party members and spice
                PartyInfoSystem.AddPartyMember(CreatureTypes.Hero);
                PartyInfoSystem.AddPartyMember(CreatureTypes.Sidekick);

                // Start off the spice packs they would have on
                PartyInfoSystem.AddPartySpice(SpiceTypes.RedZone);
                PartyInfoSystem.AddPartySpice(SpiceTypes.PureSport);
                PartyInfoSystem.AddPartySpice(SpiceTypes.HighEndurance);
                PartyInfoSystem.AddPartySpice(SpiceTypes.ClassicScent);

                // Equip the party members with some spice ... better than being naked
                PartyInfoSystem.PartyMembers[0].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.RedZone);
                PartyInfoSystem.PartyMembers[1].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.ClassicScent);

                // Give some spells to the hero and the sidekick
                PartyInfoSystem.PartyMembers[0].AddToSpellList(EntityDatabase.GetSpell(SpellTypes.StoneStrike1));
                PartyInfoSystem.PartyMembers[1].AddToSpellList(EntityDatabase.GetSpell(SpellTypes.WaterBlast1));
                
                // Give them some experience points (go to level 2 board ... 2000 should do it)
                PartyInfoSystem.PartyMembers[0].AddExperiencePoints(2200, 0);
                PartyInfoSystem.PartyMembers[1].AddExperiencePoints(2200, 0);
            }
        }


        /// <summary>
        /// Writes gamer save data from the game if possible
        /// </summary>
        public static void WriteGamerSaveData()
        {
            // Make sure we are ready to make the write first
            if (GamerReadComplete == true)
            {
                // Write the world info save data
                WriteSaveData<WorldSaveData>(
                    WorldInfoSystem.WorldSaveData, "worldData.xml");

                // Write the party info data as well
                // Update our party member save data for serialization
                PartyInfoSystem.PreparePartyForSerialization();

                // Write that to storage
                WriteSaveData<List<PartyMemberSaveEntry>>(
                    PartyInfoSystem.PartyMemberSaves, "partyMembers.xml");

                WriteSaveData<List<SpiceTypes>>(
                    PartyInfoSystem.PartySpiceTypes, "partySpice.xml");
            }
        }

        /// <summary>
        /// This function reads in XML input record file and attempts to parse it back
        /// to the main game thread (this allows us to simulate a user who is playing our game)
        /// </summary>
        /// <param name="controllerId"></param>
        /// <returns></returns>
        public static List<InputRecordingEntry> LoadInputRecording(PlayerIndex controllerId)
        {
            // Make sure we are ready to make the read first
            // Only able to record and playback the main 0th controller port 
            if (GamerReadComplete == true && controllerId == PlayerIndex.One)
            {
                // Read the recording from storage
                return ReadSaveData<List<InputRecordingEntry>>("inputRecording.xml");
            }

            return null;
        }

        /// <summary>
        /// This function should write out to XML the input recording
        /// </summary>
        /// <param name="controllerId"></param>
        /// <param name="inputRecording"></param>
        public static void WriteInputRecording(PlayerIndex controllerId, List<InputRecordingEntry> inputRecording)
        {
            // Make sure we are ready to make the write first
            // Only able to record and playback the main 0th controller port 
            if (GamerReadComplete == true && controllerId == PlayerIndex.One)
            {
                // Write the recording to storage
                WriteSaveData<List<InputRecordingEntry>>(inputRecording, "inputRecording.xml");
            }
        }

        /// <summary>
        /// Loads in a string element and creates a character T ... used when mass reading save data
        /// </summary>
        /// <typeparam name="T">The type T of the character/object/class to read in</typeparam>
        /// <param name="filename">The path (from My Documents\XBOX 360\Save\TITLE_NAME) to the .xml file</param>
        /// <returns></returns>
        private static T ReadSaveData<T>(string filename) where T : new()
        {
            // Our return XML item
            T returnSaveDataItem = default(T);

            // Set in finally, so it is true whenever the file existed, even when deserialization
            // threw.
            bool ReturnVariableConstructed = false;
            if (m_CurrentStorageDevice != null && m_CurrentStorageDevice.IsConnected == true)
            {
                // Container (defaults to My Documents\XBOX 360\Save\TITLE_NAME)
                StorageContainer container = m_CurrentStorageDevice.OpenContainer(TITLE_NAME);
                String filePath = Path.Combine(container.Path, filename);

                // The serializer
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // World data - comes first
                if (File.Exists(filePath) == true)
                {
                    try
                    {

                        // Read the file stream
                        using TextReader textReader = new StreamReader(filePath);
                        returnSaveDataItem = (T)serializer.Deserialize(textReader);

                        // Close up our stream - we are reading what we want (so no reason to rewrite)
                        textReader.Close();

                    }
                    catch
                    {
                        m_GamerErrorStatus = GamerErrorStatus.ReadError;
                    }
                    finally
                    {
                        ReturnVariableConstructed = true;
                    }
                }

                // Dispose of the container when we can
                container.Dispose();
            }
            else
            {
                // No device sets NoDevice, which makes GamerReadComplete false until the error is
                // cleared.
                m_GamerErrorStatus = GamerErrorStatus.NoDevice;
            }

            
            if (ReturnVariableConstructed == false) // Nothing was read
            {
                // default(T) is non-null only for value types, and those return it as is.
                // Reference types get a fresh instance instead of null.
                if (default(T) != null)
                    returnSaveDataItem = default(T);
                else
                    returnSaveDataItem = new T();
            }

            // Return our item we have read from
            return returnSaveDataItem; 
        }

        /// <summary>
        /// Writes the save state of a game to storage memory 
        /// </summary>
        /// <param name="saveDataItem"></param>
        /// <param name="filename"></param>
        private static void WriteSaveData<T>(T saveDataItem, string filename) where T : new()
        {
            // If m_CurrentStorageDevice is null, OpenContainer throws here and the outer catch
            // records WriteError, because the disconnect check needs a non-null device.
            try
            {
                // Container (defaults to My Documents\XBOX 360\Save\TITLE_NAME)
                StorageContainer container = m_CurrentStorageDevice.OpenContainer(TITLE_NAME);

                if (container != null && container.StorageDevice != null)
                {
                    // Create XML in the container
                    String filePath = Path.Combine(container.Path, filename);


                    // Make sure we have enough space before we attempt to write the save file
                    // we need
                    long saveFreeSpace = container.StorageDevice.FreeSpace;
                    // The file is skipped when free space is below 16384 bytes. The container is
                    // disposed before returning.
                    if (saveFreeSpace < MINIMUM_REQ_FREE_SPACE)
                    {
                        m_GamerErrorStatus = GamerErrorStatus.NotEnoughSpace;
                        container.Dispose();
                        return;
                    }

                    try
                    {

                        // The serializer
                        XmlSerializer serializer = new XmlSerializer(saveDataItem.GetType());

                        // World data - comes first
                        using TextWriter textWriter = new StreamWriter(filePath);

                        // Write stuff out in this object (yay world data)
                        serializer.Serialize(textWriter, saveDataItem);

                        // Close up our stream - happy endings everywhere that it belongs
                        textWriter.Close();

                    }
                    catch
                    {
                        m_GamerErrorStatus = GamerErrorStatus.WriteError;
                    }
                    finally
                    {
                        // Dispose of the container when we can
                        container.Dispose();
                    }
                }
                else
                {
                    m_GamerErrorStatus = GamerErrorStatus.NoDevice;
                }
            }
            catch
            {
                // Check the device to see if it has been disconnected
                if (m_CurrentStorageDevice != null && !m_CurrentStorageDevice.IsConnected)
                {
                    m_GamerErrorStatus = GamerErrorStatus.NoDevice;
                }
                else // Generic error
                {
                    m_GamerErrorStatus = GamerErrorStatus.WriteError;
                }
            }
        }

        #region Market Place Purchasing

        /// <summary>
        /// This function determine if a purchaes is valid for the current user
        /// </summary>
        /// <returns></returns>
        public static bool IsAbleToBuy()
        {   
            // If m_CurrentGamer is not null more than likely the gamer is signed in, however
            // check the property IsSignedInToLive 
            return (m_CurrentGamer != null && m_CurrentGamer.IsSignedInToLive == true);
        }

        /// <summary>
        /// Attempts to buy the full version off of the market place
        /// </summary>
        public static void AttemptPurchase()
        {
            // Only attempt if we are valid
            if (IsAbleToBuy() == true)
            {
                Guide.ShowMarketplace(CurrentGamer.PlayerIndex);
            }
        }

        #endregion


        /// <summary>
        /// The gamer property contains the current gamer based on user profile
        /// </summary>
        public static SignedInGamer CurrentGamer
        {
            get { return m_CurrentGamer; }
        }

        /// <summary>
        /// This says we can start writing to or reading from the gamer profile
        /// </summary>
        public static bool GamerReadComplete
        {
            get 
            { 
                return m_GamerPrepStatus == GamerPrepStatus.Done &&
                    m_GamerErrorStatus == GamerErrorStatus.None; 
            }
        }

        /// <summary>
        /// There is an error that has occured for this game profile
        /// </summary>
        public static GamerErrorStatus ErrorStatus
        {
            get { return m_GamerErrorStatus; }
        }


        /// <summary>
        /// Call this to reset the profile change check
        /// </summary>
        public static void ResetProfileChangeCheck()
        {
            m_bProfileChangeDetected = false;
        }

        /// <summary>
        /// This tells us if a profile change event has occured since we last reset the flag
        /// </summary>
        public static bool ProfileChangeDetected
        {
            get { return m_bProfileChangeDetected; }
        }

        /// <summary>
        /// Tells us if a storage device is connected to write stuff to
        /// </summary>
        /// <returns></returns>
        public static bool IsDeviceValid()
        {
            return m_CurrentStorageDevice != null && m_CurrentStorageDevice.IsConnected;
        }

        #endregion

    }
}
