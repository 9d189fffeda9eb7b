using System;
using System.Collections.Generic;
using System.IO;
using JalleTra.EventArgs;
using JalleTra.Math;
using JalleTra.Minigame;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// An interactive object of a location or minigame with a position and a rotation that win
    /// rules watch; it saves its state and returns to its saved state when reset.
    /// </summary>
    public class GameplayObject : InteractiveObject, ISerializableObject, IResettable
    {
        public bool AnimationNotifyEveryFrame;
        public bool AnimationNotifyOnBeginFrame;
        public bool AnimationNotifyOnEndFrame = true;

        public event Action<GameplayObject, PositionChangedArgs> PositionChanged;
        public event Action<GameplayObject, RotationChangedArgs> RotationChanged;

        /// <summary>
        /// The state Reset returns to and SaveSavedState writes: taken the first time either is
        /// needed, which is the state the scene built the object with.
        /// </summary>
        private GameplayObjectSerialization _savedState;

        private bool _animationWasPlaying;
        private int _animationRotation;

        /// <summary>
        /// The local position in whole units; PositionChanged fires on a real change.
        /// </summary>
        public Vector2i Position
        {
            get
            {
                var position = transform.localPosition;
                return new Vector2i((int)System.Math.Round(position.x), (int)System.Math.Round(position.y));
            }
            set
            {
                var oldPosition = Position;
                if (oldPosition != value)
                {
                    transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z);
                    if (PositionChanged != null)
                    {
                        PositionChanged(this, new PositionChangedArgs(oldPosition, value));
                    }
                }
            }
        }

        /// <summary>
        /// The angle in degrees around the screen's axis, kept from 0 to 359 like the transform
        /// keeps it; RotationChanged fires on a real change.
        /// </summary>
        public int Rotation
        {
            get { return (int)System.Math.Round(transform.localRotation.eulerAngles.z) % 360; }
            set
            {
                var oldRotation = Rotation;
                transform.localRotation = Quaternion.Euler(0f, 0f, value);
                if (oldRotation != Rotation)
                {
                    OnRotationChanged(oldRotation);
                }
            }
        }

        /// <summary>
        /// Whether the object has an Animation component; setting it adds or removes one.
        /// </summary>
        public bool HasAnimationComponent
        {
            get { return GetComponent<Animation>() != null; }
            set
            {
                var animation = GetComponent<Animation>();
                if (value && animation == null)
                {
                    gameObject.AddComponent<Animation>();
                }
                else if (!value && animation != null)
                {
                    Destroy(animation);
                }
            }
        }

        public bool AnimationIsPlaying
        {
            get { return HasAnimationComponent && GetComponent<Animation>().isPlaying; }
        }

        public void ShowObject()
        {
            IsVisible = true;
        }

        public void HideObject()
        {
            IsVisible = false;
        }

        /// <summary>
        /// Swaps the positions of the two objects; each raises its PositionChanged.
        /// </summary>
        public void ExchangePosition(GameplayObject other)
        {
            var position = Position;
            Position = other.Position;
            other.Position = position;
        }

        /// <summary>
        /// The inventory actions are passed this gameObject, which the item flies from; an item
        /// taken from the scene keeps the inventory order, as one taken from a minigame does.
        /// ExchangePosition is passed this object first, its own fields overriding it.
        /// </summary>
        protected override bool InvokeGameplayAction(GameplayAction gameAction)
        {
            var currentType = gameAction.GetType();
            if (currentType == typeof(AddObjectToInventory) || currentType == typeof(RemoveObjectAndAddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = false;
                return base.InvokeGameplayAction(gameAction, new object[] {gameObject});
            }
            if (currentType == typeof(ExchangePosition))
            {
                return base.InvokeGameplayAction(gameAction, new object[] {this, null});
            }
            return base.InvokeGameplayAction(gameAction);
        }

        /// <summary>
        /// While an animation plays, RotationChanged is raised as the notify modes ask: on its
        /// first frame, on every frame, or once it has ended.
        /// </summary>
        private void Update()
        {
            var isPlaying = AnimationIsPlaying;
            if ((isPlaying && (AnimationNotifyEveryFrame || (!_animationWasPlaying && AnimationNotifyOnBeginFrame))) ||
                (!isPlaying && _animationWasPlaying && AnimationNotifyOnEndFrame))
            {
                OnRotationChanged(_animationRotation);
            }
            _animationWasPlaying = isPlaying;
            _animationRotation = Rotation;
        }

        private void OnRotationChanged(int oldRotation)
        {
            if (RotationChanged != null)
            {
                RotationChanged(this, new RotationChangedArgs(oldRotation, Rotation));
            }
        }

        private GameplayObjectSerialization SavedState
        {
            get
            {
                if (_savedState == null)
                {
                    _savedState = CurrentState();
                }
                return _savedState;
            }
        }

        private GameplayObjectSerialization CurrentState()
        {
            var settings = new GameplayObjectSerialization();
            settings.ID = ID.ID;
            settings.position = Position;
            settings.rotation = Rotation;
            settings.isClicked = isClicked;
            settings.isActive = IsActive;
            settings.isVisible = IsVisible;
            foreach (var operation in operationsList)
            {
                settings.operationsIds.Add(operation.GameplayAction.ID.ID);
            }
            return settings;
        }

        //ISerializableObject implementation
        public void Save()
        {
            WriteState(CurrentState());
        }

        /// <summary>
        /// Writes the saved position, rotation, active and visible state with the current click
        /// flag and remaining operations.
        /// </summary>
        public void SaveSavedState()
        {
            var settings = CurrentState();
            settings.position = SavedState.position;
            settings.rotation = SavedState.rotation;
            settings.isActive = SavedState.isActive;
            settings.isVisible = SavedState.isVisible;
            WriteState(settings);
        }

        /// <summary>
        /// One file per object, named from its ID, e.g. ID 5 gives SavedData/GameplayObjects/GO5.xml.
        /// </summary>
        private void WriteState(GameplayObjectSerialization settings)
        {
            var path = Path.Combine(Application.persistentDataPath, "SavedData/GameplayObjects/" + "GO" + ID.ID + ".xml");
            settings.WriteFile(path);
        }

        /// <summary>
        /// Expects settings written by Save. Only the operations whose action ids were saved stay,
        /// one for each saved id.
        /// </summary>
        public void Restore(IXmlSerialization settings)
        {
            var goSettings = (GameplayObjectSerialization) settings;
            isClicked = goSettings.isClicked;
            Apply(goSettings);

            var operationsIds = new List<int>(goSettings.operationsIds);
            operationsList.RemoveAll(operation => !operationsIds.Remove(operation.GameplayAction.ID.ID));
        }

        /// <summary>
        /// Returns to the saved position, rotation, active and visible state.
        /// </summary>
        public void Reset()
        {
            Apply(SavedState);
        }

        private void Apply(GameplayObjectSerialization state)
        {
            Position = state.position;
            Rotation = state.rotation;
            IsActive = state.isActive;
            IsVisible = state.isVisible;
        }
    }
}
