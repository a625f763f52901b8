using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// One dialog sentence per id.
    /// </summary>
    [Serializable]
     public class ConfMainUIDialogInfo
    {
        // <summary>
        // MainUIDialogId
        // </summary>
        public int MainUIDialogId;

        // <summary>
        // Sentence
        // </summary>
        public string Sentence;

    }
}
