using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// A click on a level card.
    /// </summary>
    public class LevelUIClickController : MonoBehaviour
    {
        public int CurrentLevelIndex { get; set; }

        void OnClick()
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
