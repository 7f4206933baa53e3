using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.Sound;

namespace StarterGame2D.Dialog
{
    /// <summary>
    /// Opens, moves and closes the game's dialogs, one of each type, and holds the choice state of the text menu.
    /// A dialog is a clone of the nine pieces of its type's frame (DialogFrameParts): the center piece carries the
    /// text component(s) of the template (a SpriteFontComponent; for a menu a FontMenuComponent and a
    /// DialogCursorComponent), the border pieces are mounted around it.
    /// </summary>
    public static class DialogSystem
    {
        /// <summary>Time, in seconds, a dialog takes to move onto or off of the screen</summary>
        private const float TRANSITION_TIME = 0.3f;

        /// <summary>
        /// Indexed [type, part]. Entries stay null until InitializeDialogTemplate runs for that
        /// type.
        /// </summary>
        private static T2DSceneObject[,] _templates = new T2DSceneObject[(int)DialogTypes.MAX, (int)DialogFrameParts.MAX];
        /// <summary>
        /// There is at most one instance per type. An instance stays here after it is hidden, until
        /// OpenDialog replaces it.
        /// </summary>
        private static DialogInstance[] _dialogs = new DialogInstance[(int)DialogTypes.MAX];

        private static int _cursorIndex;
        private static int _optionCount;
        /// <summary>
        /// This is empty until SetupDialogMenuParameters runs. Choosing or enabling an option
        /// before that indexes outside the array.
        /// </summary>
        private static bool[] _optionEnabled = new bool[0];
        private static int _chosenIndex;
        private static bool _choiceMade;
        private static bool _choiceCanceled;
        private static bool _dialogInputEnabled = true;

        #region Public Interface

        /// <summary>Whether the menu's cursor and choices follow the player's input</summary>
        public static bool DialogInputEnabled
        {
            get { return _dialogInputEnabled; }
            set { _dialogInputEnabled = value; }
        }

        /// <summary>Height of one option line: the line spacing of the text menu template</summary>
        public static float OptionHeight
        {
            // This needs the TextMenu template to be initialized first.
            get { return _templates[(int)DialogTypes.TextMenu, (int)DialogFrameParts.CC].Components.FindComponent<FontMenuComponent>().CursorHeight; }
        }

        /// <summary>
        /// Sets the frame of the common level that dialogs of this type are cloned from: templateName names its
        /// center piece ("frameCC"), the other pieces end in the other part names ("frameUL" ... "frameLR").
        /// </summary>
        public static void InitializeDialogTemplate(DialogTypes type, string templateName)
        {
            // Drops the trailing part name: "frameCC" becomes "frame", and the parts are then
            // found as "frameUL" through "frameLR". templateName must end in "CC".
            string frameName = templateName.Substring(0, templateName.Length - DialogFrameParts.CC.ToString().Length);
            for (int part = 0; part < (int)DialogFrameParts.MAX; part++)
            {
                _templates[(int)type, part] = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(frameName + ((DialogFrameParts)part).ToString());
            }
        }

        /// <summary>
        /// Shows the dialog of this type (replacing any other of the type), moving from startPos to endPos.
        /// </summary>
        public static void OpenDialog(DialogTypes type, Vector2 startPos, Vector2 endPos, Vector2 size, string text)
        {
            DialogInstance dialog = _dialogs[(int)type];
            // A hidden dialog already marked its parts for deletion when it finished hiding, so
            // only a visible one is deleted here.
            if (dialog != null && dialog.State != DialogStates.Hidden)
            {
                dialog.Delete();
            }

            dialog = new DialogInstance();
            dialog.Parts = new T2DSceneObject[(int)DialogFrameParts.MAX];
            for (int part = 0; part < (int)DialogFrameParts.MAX; part++)
            {
                dialog.Parts[part] = (T2DSceneObject)_templates[(int)type, part].Clone();
                dialog.Parts[part].ObjectType = TorqueObjectDatabase.Instance.GetObjectType("dialog");
            }
            dialog.SceneObject = dialog.Parts[(int)DialogFrameParts.CC];
            dialog.TextComponent = dialog.SceneObject.Components.FindComponent<SpriteFontComponent>();
            dialog.TextComponent.Text = text;
            dialog.SceneObject.Size = size;
            dialog.SceneObject.Position = startPos;
            dialog.SceneObject.ObjectType = TorqueObjectDatabase.Instance.GetObjectType("dialog");
            dialog.StartPosition = startPos;
            dialog.EndPosition = endPos;
            dialog.Countdown = TRANSITION_TIME;
            dialog.State = DialogStates.Showing;
            _dialogs[(int)type] = dialog;

            // The center piece is registered and ticked before the border pieces mount to it.
            TorqueObjectDatabase.Instance.Register(dialog.SceneObject);
            ProcessList.Instance.AddTickCallback(dialog.SceneObject, dialog);

            // the border: corners keep their size, edges stretch along the center piece
            for (int part = 0; part < (int)DialogFrameParts.MAX; part++)
            {
                if (part != (int)DialogFrameParts.CC)
                {
                    // The part index is read as a row-major 3x3 grid with CC at 4. For example,
                    // part 5 gives column 2, row 1: the right edge, stretched to size.Y and
                    // mounted at (1, 0).
                    int column = part % 3;
                    int row = part / 3;
                    T2DSceneObject piece = dialog.Parts[part];
                    piece.Size = new Vector2(column == 1 ? size.X : piece.Size.X, row == 1 ? size.Y : piece.Size.Y);
                    TorqueObjectDatabase.Instance.Register(piece);
                    // Mount offsets run from -1 to 1 on each axis, so UL sits at (-1,-1) and LR at
                    // (1,1).
                    piece.Mount(dialog.SceneObject, "", new Vector2(column - 1, row - 1), 0.0f, false);
                }
            }
        }

        /// <summary>
        /// Moves the dialog of this type toward endPos, then deletes it.
        /// </summary>
        public static void CloseDialog(DialogTypes type, Vector2 endPos)
        {
            DialogStates state = _GetState(type);
            // A dialog that is already hiding keeps its first close target.
            if (state != DialogStates.Showing && state != DialogStates.Shown)
            {
                return;
            }

            DialogInstance dialog = _dialogs[(int)type];
            // Starting from the current position keeps a dialog closed mid-show from jumping.
            dialog.StartPosition = dialog.SceneObject.Position;
            dialog.EndPosition = endPos;
            dialog.Countdown = TRANSITION_TIME;
            dialog.State = DialogStates.Hiding;
        }

        public static bool IsDialogOpen(DialogTypes type)
        {
            DialogStates state = _GetState(type);
            return (state == DialogStates.Showing || state == DialogStates.Shown);
        }

        public static bool IsDialogClosed(DialogTypes type)
        {
            return (_GetState(type) == DialogStates.Hidden);
        }

        public static bool IsDialogTransitioning(DialogTypes type)
        {
            DialogStates state = _GetState(type);
            return (state == DialogStates.Showing || state == DialogStates.Hiding);
        }

        /// <summary>
        /// Changes the text of the dialog of this type.
        /// </summary>
        public static void UpdateDialogContents(DialogTypes type, string text)
        {
            _dialogs[(int)type].TextComponent.Text = text;
        }

        /// <summary>
        /// Starts a new menu: cursor at index, count options all enabled, no choice made.
        /// </summary>
        public static void SetupDialogMenuParameters(int index, int count, bool inputEnabled)
        {
            _cursorIndex = index;
            _optionCount = count;
            // count must be at least 1 before the cursor moves, since the moves take the index
            // modulo count.
            _optionEnabled = new bool[count];
            for (int i = 0; i < count; i++)
            {
                _optionEnabled[i] = true;
            }

            _dialogInputEnabled = inputEnabled;
            ResetChoice();
        }

        public static int GetCursorIndex()
        {
            return _cursorIndex;
        }

        public static void IncrementCursorIndex()
        {
            if (_IsInputAccepted())
            {
                // Wraps around; with 3 options, 2 goes to 0.
                _cursorIndex = (_cursorIndex + 1) % _optionCount;
                SoundSystem.Play(SoundDefs.DialogSelect);
            }
        }

        public static void DecrementCursorIndex()
        {
            if (_IsInputAccepted())
            {
                // Adding count keeps the left side non-negative, because C# % keeps the sign. With
                // 3 options, 0 goes to 2.
                _cursorIndex = (_cursorIndex + _optionCount - 1) % _optionCount;
                SoundSystem.Play(SoundDefs.DialogSelect);
            }
        }

        public static void SetOptionEnabled(int index, bool enabled)
        {
            // index must be below the count of the last setup.
            _optionEnabled[index] = enabled;
        }

        /// <summary>
        /// Chooses the option under the cursor, unless it is disabled.
        /// </summary>
        public static void ChooseCurrentIndex()
        {
            // A disabled option is ignored silently, with no sound.
            if (_IsInputAccepted() && _optionEnabled[_cursorIndex])
            {
                _chosenIndex = _cursorIndex;
                _choiceMade = true;
                SoundSystem.Play(SoundDefs.DialogChoose);
            }
        }

        public static void CancelChoice()
        {
            if (_IsInputAccepted())
            {
                _choiceCanceled = true;
                SoundSystem.Play(SoundDefs.DialogCancel);
            }
        }

        public static bool ChoiceMade()
        {
            return _choiceMade;
        }

        public static bool ChoiceCanceled()
        {
            return _choiceCanceled;
        }

        public static int GetChosenIndex()
        {
            return _chosenIndex;
        }

        public static void ResetChoice()
        {
            // The chosen index is kept and is only overwritten by the next choice.
            _choiceMade = false;
            _choiceCanceled = false;
        }

        #endregion

        #region Implementation

        private static DialogStates _GetState(DialogTypes type)
        {
            DialogInstance dialog = _dialogs[(int)type];
            return (dialog != null) ? dialog.State : DialogStates.Hidden;
        }

        /// <summary>
        /// The menu takes input only once it is shown and while its cursor is not moving.
        /// </summary>
        private static bool _IsInputAccepted()
        {
            // Showing, hiding and hidden menus all refuse input.
            return (_dialogInputEnabled && _GetState(DialogTypes.TextMenu) == DialogStates.Shown);
        }

        /// <summary>
        /// One open dialog: its object and its movement, ticked through the dialog object.
        /// </summary>
        private class DialogInstance : ITickObject
        {
            public T2DSceneObject SceneObject;
            public T2DSceneObject[] Parts;
            public SpriteFontComponent TextComponent;
            public Vector2 StartPosition;
            public Vector2 EndPosition;
            public float Countdown;
            public DialogStates State;

            public void ProcessTick(Move move, float dt)
            {
                // Shown and Hidden dialogs stay where they are.
                if (State != DialogStates.Showing && State != DialogStates.Hiding)
                {
                    return;
                }

                // Clamping at 0 keeps the lerp factor within 0..1 and makes the exact == 0 test
                // below reachable. For example, 0.15 left out of 0.3 puts the dialog halfway.
                Countdown -= dt;
                if (Countdown < 0.0f)
                {
                    Countdown = 0.0f;
                }

                SceneObject.Position = Vector2.Lerp(StartPosition, EndPosition, 1.0f - (Countdown / TRANSITION_TIME));

                if (Countdown == 0.0f)
                {
                    if (State == DialogStates.Showing)
                    {
                        State = DialogStates.Shown;
                    }
                    else
                    {
                        // The instance stays in the array as Hidden, so the type reports closed.
                        Delete();
                        State = DialogStates.Hidden;
                    }
                }
            }

            public void Delete()
            {
                foreach (T2DSceneObject part in Parts)
                {
                    // Only marks the parts; the engine removes them later.
                    part.MarkForDelete = true;
                }
            }

            public void InterpolateTick(float k)
            {
            }
        }

        #endregion
    }
}
