/*
 * Defines a serializable exception with a parameterless constructor and the serialization
 * constructor used to rebuild it.
 */
using System;

namespace CrtImplementationDetails
{
   [Serializable]
   internal class OpenMPWithMultipleAppdomainsException : Exception
   {
      protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
      public OpenMPWithMultipleAppdomainsException() { }
   }
}
