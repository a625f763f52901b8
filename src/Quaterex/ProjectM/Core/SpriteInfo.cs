namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// A sprite named by "atlas path/sprite name": "Assets/Atlas/CardIcon/card_001" is sprite "card_001" of the
    /// atlas prefab "Assets/Atlas/CardIcon". A name without '/' is both the atlas path and the sprite name.
    /// The atlas is filled in once the atlas prefab is loaded.
    /// </summary>
    public class SpriteInfo
    {
        public string atlasPath { get; private set; }
        public string spriteName { get; private set; }
        public UIAtlas atlas { get; set; }

        public SpriteInfo(string res)
        {
            res = res ?? string.Empty;
            int slash = res.LastIndexOf('/');
            this.atlasPath = slash < 0 ? res : res.Substring(0, slash);
            this.spriteName = res.Substring(slash + 1);
        }
    }
}
