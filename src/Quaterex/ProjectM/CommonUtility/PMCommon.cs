namespace Quaterex.ProjectM.CommonUtility
{
    public static class PMCommon
    {
        /// <summary>
        /// The type's name, as tasks name themselves.
        /// </summary>
        public static string GetTypeName<T>()
        {
            return typeof(T).Name;
        }
    }
}
