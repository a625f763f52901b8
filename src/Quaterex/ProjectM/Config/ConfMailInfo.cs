using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Mail row; ExpiryDay is an int count and DeleteAfterRead is a flag.
    /// </summary>
    [Serializable]
     public class ConfMailInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // Type
        // </summary>
        public MailType Type;

        // <summary>
        // GotoFunction
        // </summary>
        public MailGotoFunctionType GotoFunction;

        // <summary>
        // SenderName
        // </summary>
        public string SenderName;

        // <summary>
        // Title
        // </summary>
        public string Title;

        // <summary>
        // Content
        // </summary>
        public string Content;

        // <summary>
        // DeleteAfterRead
        // </summary>
        public bool DeleteAfterRead;

        // <summary>
        // ExpiryDay
        // </summary>
        public int ExpiryDay;

    }
}
