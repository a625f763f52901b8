using System;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// Thrown when a design-table id has no row.
    /// </summary>
    public class InvalidConfIdException : Exception
    {
        public InvalidConfIdException(string message, int confId)
            : base(message + " " + confId)
        {
        }
    }
}
