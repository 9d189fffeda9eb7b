namespace JalleTra
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// True for a null reference and for a destroyed Unity object.
        /// </summary>
        public static bool IsNull(this UnityEngine.Object obj)
        {
            return obj == null || obj.Equals(null);
        }
    }
}
