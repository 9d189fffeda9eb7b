using System;

namespace JalleTra.ComponentBase
{
    /// <summary>
    /// Font size, background size and shift of one kind of button in one language.
    /// </summary>
    [Serializable]
    public class ButtonConfig
    {
        public int GetFontSize()
        {
            throw new NotImplementedException("issue 9");
        }

        public int GetBackgroundWidth()
        {
            throw new NotImplementedException("issue 9");
        }

        public int GetBackgroundHeight()
        {
            throw new NotImplementedException("issue 9");
        }

        public int GetShiftDistance()
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
