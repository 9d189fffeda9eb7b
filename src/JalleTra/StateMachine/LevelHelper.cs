using System;
using UnityEngine;

namespace JalleTra.StateMachine
{
    /// <summary>
    /// A level's course: its progress saved and restored, the win, and what comes after it.
    /// </summary>
    public class LevelHelper
    {
        public void WinLevel()
        {
            throw new NotImplementedException("issue 6");
        }

        public void LoadNextLevel(Action winGame, Action lockPack, Action fail, GameObject loadScreen)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
