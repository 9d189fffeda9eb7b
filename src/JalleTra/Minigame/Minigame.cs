/*
 * Runs a puzzle location. Activation starts its win rule and fires the operations bound to start
 * events. Deactivation may stop checking and fires the leave operations. A win reported by the
 * rule fires the win operations and may close a popup. Three flags are shared across these paths:
 * the win flag, a started flag that blocks a second start while a run is live, and a first-start
 * flag that picks which start event fires. Awake needs the rule assigned; it resets every
 * IResettable child and subscribes to the rule's result event. Save writes only the win flag, to
 * one XML file per ID.
 */
namespace JalleTra.Minigame
{
    /// <summary>
    /// ExecuteInEditMode makes Awake and OnDestroy run in the editor as well, so the rule is
    /// subscribed there too.
    /// </summary>
    [UnityEngine.ExecuteInEditMode]
    public class Minigame : JalleTra.Location, JalleTra.ISerializableObject
    {
        [UnityEngine.SerializeField]
        private WinRule _winRule;

        [UnityEngine.SerializeField]
        private System.Collections.Generic.List<MinigameOperation> _minigameOperations;

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        public bool canStartAfterWin;

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        public bool showContentAfterWin;

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        public bool selfRestored;

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        public bool workOnlyInCurrentLocation;

        private LocationManager _locationManager;
        private bool _isWin;
        /// <summary>
        /// Set while a run is live; while it is set, activation only sets IsActive.
        /// </summary>
        private bool _isStartedMinigame;
        /// <summary>
        /// Chooses the first-time start event; it is cleared after the first start and is not
        /// saved.
        /// </summary>
        private bool _isFirstStartMinigame;

        private IResettable[] _iResettableObjects;

        private GameplayObject[] _gameplayObjects;

        public Minigame() : base()
        {
            // These defaults show content after a win, reset children on each start and tie
            // checking to this location; canStartAfterWin starts false.
            this._minigameOperations = new System.Collections.Generic.List<MinigameOperation>();
            this.showContentAfterWin = true;
            this.selfRestored = true;
            this.workOnlyInCurrentLocation = true;
            this._isFirstStartMinigame = true;
        }

        public WinRule WinRule
        {
            get
            {
                return this._winRule;
            }
        }

        public MinigameOperation[] OperationsList
        {
            get
            {
                // Returns a copy, so callers cannot change the stored operations through it.
                return this._minigameOperations.ToArray();
            }
        }

        public GameplayObject[] GetGameplayObjects()
        {
            if (this._gameplayObjects == null)
            {
                // The search runs once and includes inactive children; objects added later are not
                // picked up.
                this._gameplayObjects = this.GetComponentsInChildren<GameplayObject>(true);
            }

            return this._gameplayObjects;
        }

        public override void Init()
        {
            // A win uses this cached manager to pop a popup location.
            this._locationManager = JalleTra.LocationManager.Instance;
            base.Init();
        }

        private void Awake()
        {
            // Must be filled before ResetMinigame, which walks this array.
            this._iResettableObjects = this.GetIResettableComponentsInChildren();
            this.ResetMinigame();

            this._winRule.CheckWinCompleted += this.WinRuleCheckWinCompleted;
        }

        public bool IsWin
        {
            get
            {
                return this._isWin;
            }
        }

        public void ResetMinigame()
        {
            this._isWin = false;
            // The rule stops before the Reset calls below, so any events those resets raise are
            // not checked as moves.
            this._winRule.EndCheck();

            foreach (IResettable resettable in this._iResettableObjects)
            {
                // Null and destroyed entries are skipped.
                if (resettable == null || resettable.Equals(null))
                {
                    continue;
                }

                resettable.Reset();
            }
        }

        private void StartMinigame()
        {
            // A won puzzle that may not be replayed returns here without starting the rule or
            // running any operations.
            if (this.IsWin && !this.canStartAfterWin)
            {
                if (this.showContentAfterWin)
                {
                    this.IsActive = true;
                }

                return;
            }

            this.IsActive = true;

            // This keeps a live run from resetting and rerunning its start operations when the
            // location is activated again.
            if (this._isStartedMinigame)
            {
                return;
            }

            if (this.selfRestored)
            {
                this.ResetMinigame();
            }

            // Checking starts before the operations run, so changes they make are already tested
            // by the rule.
            this._winRule.StartCheck();

            // Set before the operations, so a win raised during them clears it again and a
            // replayable puzzle starts anew on its next activation.
            this._isStartedMinigame = true;

            // The first start fires RunMiniGameFirstTime and later starts fire
            // RunMiniGameNotFirstTime; RunMiniGame follows in both cases.
            if (!this._isFirstStartMinigame)
            {
                this.ProcessOperations(MinigameEvent.RunMiniGameNotFirstTime);
            }
            else
            {
                this.ProcessOperations(MinigameEvent.RunMiniGameFirstTime);
            }

            this.ProcessOperations(MinigameEvent.RunMiniGame);

            this._isFirstStartMinigame = false;
        }

        public override void ActivateLocation()
        {
            this.StartMinigame();
        }

        public override void DeactivateLocation()
        {
            UnityEngine.Debug.Log("DeactivateLocation: Minigame");

            if (this.workOnlyInCurrentLocation)
            {
                // When workOnlyInCurrentLocation is false, the rule keeps checking while the
                // location is inactive.
                this._winRule.EndCheck();
            }

            // Если миниигра запущена и не выигрышная, то запускаем операции учета
            // выхода из миниигры.
            if (this.IsActive && this._isStartedMinigame && !this.IsWin)
            {
                this.ProcessOperations(MinigameEvent.LeaveMinigame);
            }

            // Убираем статус, что миниигра начата только для тех, кто одноразовый.
            if (this.workOnlyInCurrentLocation)
            {
                this._isStartedMinigame = false;
            }

            // A popup is always hidden here; other locations stay active only while
            // showContentAfterWin is true.
            if (!this.showContentAfterWin || this.IsPopup)
            {
                UnityEngine.Debug.Log("Deactivate IsPopup Minigame");
                this.IsActive = false;
            }
        }

        private void WinRuleCheckWinCompleted(WinRule sender, CheckWinArgs e)
        {
            // A loss result also clears the win flag.
            this._isWin = e.IsWin;

            if (this._isWin)
            {
                // Clearing the started flag lets a later activation start the puzzle again when
                // canStartAfterWin allows it.
                this._isStartedMinigame = false;
                this._winRule.EndCheck();
                this.ProcessOperations(MinigameEvent.WinMinigame);

                // Only a popup that hides its content after a win is closed, by popping it off the
                // location manager.
                if (!this.showContentAfterWin && this.IsPopup)
                {
                    this._locationManager.PopLocation();
                }
            }
        }

        /// <summary>
        /// Runs, in list order, every operation bound to this event, then drops those marked
        /// once-only. The run walks a copy of the list, so operations dropped by a win raised
        /// during it do not shift the entries still to be run.
        /// </summary>
        private void ProcessOperations(MinigameEvent minigameEvent)
        {
            MinigameOperation operation;
            MinigameOperation[] operations = this._minigameOperations.ToArray();

            for (int indexOperation = 0; indexOperation < operations.Length; indexOperation++)
            {
                operation = operations[indexOperation];
                if (operation.MinigameEvent == minigameEvent)
                {
                    if (operation.MinigameAction.GetType() == typeof(ExchangePosition))
                    {
                        // ExchangePosition receives null as its first argument and the selected
                        // object as its second.
                        this.InvokeAction(operation.MinigameAction, new object[] { null, this.SelectedObject });
                        continue;
                    }

                    if (operation.MinigameAction.GetType() == typeof(AddObjectToInventory))
                    {
                        // Inventory actions receive this minigame's GameObject as their scene
                        // object, and sorting is switched off first. The type tests need an exact
                        // match, so subclasses of these actions fall through to the call without
                        // data.
                        Inventory.Instance.NeedSorting = false;
                        this.InvokeAction(operation.MinigameAction, new object[] { this.gameObject });
                        continue;
                    }

                    if (operation.MinigameAction.GetType() == typeof(RemoveObjectAndAddObjectToInventory))
                    {
                        Inventory.Instance.NeedSorting = false;
                        this.InvokeAction(operation.MinigameAction, new object[] { this.gameObject });
                        continue;
                    }

                    this.InvokeAction(operation.MinigameAction);
                }
            }

            // The loop walks backwards so that RemoveAt does not shift entries not yet visited.
            // Example: with once-only entries at 1 and 3 of 4, index 3 is removed first and index
            // 1 is still where it was.
            for (int indexOperation = this._minigameOperations.Count - 1; indexOperation >= 0; indexOperation--)
            {
                operation = this._minigameOperations[indexOperation];
                if (operation.MinigameEvent == minigameEvent && operation.IsOnlyOnce)
                {
                    this._minigameOperations.RemoveAt(indexOperation);
                }
            }
        }

        public void Save()
        {
            var settings = new MinigameSerialization();
            settings.ID = this.ID.ID;
            settings.state = this._isWin;
            // Example: an ID of 7 is written to SavedData/Minigames/MG7.xml under
            // persistentDataPath.
            var path = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath,
                "SavedData/Minigames/" + "MG" + this.ID.ID + ".xml");
            settings.WriteFile(path);
        }

        /// <summary>
        /// The settings must be a MinigameSerialization; the cast throws otherwise. Only the win
        /// flag is restored; the first-start flag is not. A puzzle restored as won stops checking,
        /// as a win does, so its restored objects do not win it again.
        /// </summary>
        public void Restore(IXmlSerialization settings)
        {
            var minigameSettings = (MinigameSerialization) settings;
            this._isWin = minigameSettings.state;
            if (this._isWin)
            {
                this._isStartedMinigame = false;
                this._winRule.EndCheck();
            }
        }

        protected void OnDestroy()
        {
            // The rule is a ScriptableObject that can outlive this component, so both the checking
            // and the subscription are removed here.
            this._winRule.EndCheck();
            this._winRule.CheckWinCompleted -= this.WinRuleCheckWinCompleted;
        }
    }
}
