using System;
using System.Collections.Generic;
using System.Collections;

namespace Quaterex.ProjectM.ConfigDataLoader
{
    /// <summary>
    /// Compares keys by their text form, so two keys whose ToString results match count as equal
    /// even if they are of different runtime types.
    /// </summary>
    [Serializable]
    internal class ValueEqualityComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// Keeps a public parameterless constructor so serializers and generic code can create the
        /// comparer.
        /// </summary>
        public ValueEqualityComparer() 
        {
        }

        /// <summary>
        /// Returns true when both arguments produce the same ToString text, with an ordinal,
        /// case-sensitive string comparison.
        /// </summary>
        public bool Equals(T lhs, T rhs)
        {
            // A null lhs or rhs throws NullReferenceException here, so callers must never pass
            // null keys.
            return lhs.ToString() == rhs.ToString();
        }

        /// <summary>
        /// Hashes with the text form, so keys judged equal by Equals get the same hash.
        /// </summary>
        public int GetHashCode(T obj)
        {
            // A null obj throws NullReferenceException here.
            return obj.ToString().GetHashCode();
        }
    }
}
