/*
 * Sizes and places a button once on Awake from the current language's font configuration. The
 * button type picks one of four size configs. That config's font size, background width and
 * height, and shift distance are applied to the child label, the BoxCollider, the background
 * sprite and the local position. An unrecognized type logs a message and falls back to the base
 * button settings.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
    public class ButtonUIController : MonoBehaviour 
    {
        public ButtonType buttonType;
        public ShiftPositionVector shiftPositionVector;
        public UISprite background;

        private int fontSize;
        private int buttonWidth;
        private int buttonHeight;
        private int shiftDistance;
        private float fontPercentSize;
        private float bgPercentSize;

        private int additionalShifButtonPartPosition = 5;
        
        void Awake()
        {
            UILabel label = GetComponentInChildren<UILabel>();

            // A background assigned in the Inspector takes priority; otherwise the first UISprite
            // found on this object or its children is used.
            if (background == null)
            {
                background = GetComponentInChildren<UISprite>();
            }

            // The object returned by the application settings lookup is cast to FontConfig and
            // asked for the active language's values.
            Language languageConfig =
                ((FontConfig) SettingsSystem.ApplicationSettings.Get(typeof (FontConfig))).GetLanguageConfig();
            if (buttonType == ButtonType.BaseButton)
            {
                fontSize = languageConfig.UIBaseButtonConfig.GetFontSize();
                buttonWidth = languageConfig.UIBaseButtonConfig.GetBackgroundWidth();
                buttonHeight = languageConfig.UIBaseButtonConfig.GetBackgroundHeight();
                shiftDistance = languageConfig.UIBaseButtonConfig.GetShiftDistance();
            }
            else if (buttonType == ButtonType.SpecialButton1)
            {
                fontSize = languageConfig.UISpecialButton1Config.GetFontSize();
                buttonWidth = languageConfig.UISpecialButton1Config.GetBackgroundWidth();
                buttonHeight = languageConfig.UISpecialButton1Config.GetBackgroundHeight();
                shiftDistance = languageConfig.UISpecialButton1Config.GetShiftDistance();
            }
            else if (buttonType == ButtonType.SpecialButton2)
            {
                fontSize = languageConfig.UISpecialButton2Config.GetFontSize();
                buttonWidth = languageConfig.UISpecialButton2Config.GetBackgroundWidth();
                buttonHeight = languageConfig.UISpecialButton2Config.GetBackgroundHeight();
                shiftDistance = languageConfig.UISpecialButton2Config.GetShiftDistance();
            }
            else if (buttonType == ButtonType.BigButton)
            {
                fontSize = languageConfig.UIBigButtonConfig.GetFontSize();
                buttonWidth = languageConfig.UIBigButtonConfig.GetBackgroundWidth();
                buttonHeight = languageConfig.UIBigButtonConfig.GetBackgroundHeight();
                shiftDistance = languageConfig.UIBigButtonConfig.GetShiftDistance();
            }
            else
            {
                Debug.Log("Incorrect state");
                fontSize = languageConfig.UIBaseButtonConfig.GetFontSize();
                buttonWidth = languageConfig.UIBaseButtonConfig.GetBackgroundWidth();
                buttonHeight = languageConfig.UIBaseButtonConfig.GetBackgroundHeight();
                shiftDistance = languageConfig.UIBaseButtonConfig.GetShiftDistance();
            }
            label.fontSize = fontSize;
            
            // Vector3 is a struct, so the size is copied, edited and written back. Only x and y
            // change, and the collider's depth is kept.
            Vector3 size = this.gameObject.GetComponent<BoxCollider>().size;
            size.x = buttonWidth;
            size.y = buttonHeight;
            this.gameObject.GetComponent<BoxCollider>().size = size;
            
            // The collider and the sprite get the same width and height, so the touch area matches
            // what is drawn.
            background.width = buttonWidth;
            background.height = buttonHeight;
           

            // The shift is added to the existing local position, and Center leaves the position
            // untouched. For example, a shift distance of 20 with Left moves the button from x =
            // 100 to x = 80.
            if (shiftPositionVector == ShiftPositionVector.Left)
            {
                this.gameObject.transform.localPosition += Vector3.left * shiftDistance;
            }
            else if (shiftPositionVector == ShiftPositionVector.Right)
            {
                this.gameObject.transform.localPosition += Vector3.right * shiftDistance;
            }
            

        }
        
        public enum ButtonType 
        {
            BaseButton,
            SpecialButton1,
            SpecialButton2,
            BigButton
        }

        public enum ShiftPositionVector
        {
            Center,
            Left,
            Right
        }
    }
}
