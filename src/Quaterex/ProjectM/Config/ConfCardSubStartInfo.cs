using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Row keyed by CardSubStar, holding SFExpressPoint.
    /// </summary>
    [Serializable]
     public class ConfCardSubStartInfo
    {
        // <summary>
        // CardSubStar
        // </summary>
        public int CardSubStar;

        // <summary>
        // SFExpressPoint
        // </summary>
        public int SFExpressPoint;

    }
}
