using System;
using JalleTra.EventArgs;
using JalleTra.Math;
using JalleTra.Minigame;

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

        public Vector2i Position
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public int Rotation
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public bool HasAnimationComponent
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public bool AnimationIsPlaying
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public void ShowObject()
        {
            throw new NotImplementedException("issue 3");
        }

        public void HideObject()
        {
            throw new NotImplementedException("issue 3");
        }

        public void ExchangePosition(GameplayObject other)
        {
            throw new NotImplementedException("issue 3");
        }

        public void Save()
        {
            throw new NotImplementedException("issue 3");
        }

        public void SaveSavedState()
        {
            throw new NotImplementedException("issue 3");
        }

        public void Restore(IXmlSerialization settings)
        {
            throw new NotImplementedException("issue 3");
        }

        public void Reset()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
