namespace Quaterex.ProjectM.Core
{
    public static class ResourcePathHelper
    {
        /// <summary>
        /// The prefab of a screen layer, e.g. "LoginUI" gives "Assets/ArtistAssets/Prefabs/UI/LoginUI.prefab".
        /// </summary>
        public static string GetResPath(string key)
        {
            return "Assets/ArtistAssets/Prefabs/UI/" + key + ".prefab";
        }
    }
}
