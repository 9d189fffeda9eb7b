using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The mentor's hint window of a level.
    /// </summary>
    public class MentorController : MonoBehaviour
    {
        [SerializeField]
        private GameObject mentorWindow;
        [SerializeField]
        private UILabel mentorLabel;

        /// <summary>
        /// Shows the level's mentor window with the text; a scene without a mentor shows nothing.
        /// </summary>
        public static void ShowGameMentor(string text)
        {
            MentorController mentor = (MentorController)FindObjectOfType(typeof(MentorController));
            if (mentor != null)
            {
                mentor.mentorLabel.text = text;
                NGUITools.SetActive(mentor.mentorWindow, true);
            }
        }

        public static void HideGameMentor()
        {
            MentorController mentor = (MentorController)FindObjectOfType(typeof(MentorController));
            if (mentor != null)
            {
                NGUITools.SetActive(mentor.mentorWindow, false);
            }
        }
    }
}
