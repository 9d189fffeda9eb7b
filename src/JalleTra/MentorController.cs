using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The mentor's hint window of a level.
    /// </summary>
    public class MentorController : MonoBehaviour
    {
        public static void ShowGameMentor(string text)
        {
            throw new NotImplementedException("issue 4");
        }

        public static void HideGameMentor()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
