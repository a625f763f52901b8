using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Picture row keyed by CardPictureId, which its summary labels ID. It holds one resource path
    /// string per picture use.
    /// </summary>
    [Serializable]
     public class ConfCardPictureInfo
    {
        // <summary>
        // ID
        // </summary>
        public int CardPictureId;

        // <summary>
        // CardPictureName
        // </summary>
        public string CardPictureName;

        // <summary>
        // BigPicRes
        // </summary>
        public string BigPicRes;

        // <summary>
        // NormalPicRes
        // </summary>
        public string NormalPicRes;

        // <summary>
        // IconRes
        // </summary>
        public string IconRes;

        // <summary>
        // LongPicRes
        // </summary>
        public string LongPicRes;

        // <summary>
        // BattlePicRes
        // </summary>
        public string BattlePicRes;

        // <summary>
        // BattleCutInRes
        // </summary>
        public string BattleCutInRes;

        // <summary>
        // BookIconRes
        // </summary>
        public string BookIconRes;

    }
}
