// Stand-in for the runtime's helper class that src/Controller.cs imports; the real runtime's
// assembly can take this project's place.
using System;

namespace ASNA.VisualRPG.Runtime
{
  public static class HelperFunctions
  {
    /// <summary>
    /// Compares two strings ordinally: below 0, 0 when they are equal, or above 0.
    /// </summary>
    public static int CompareStrings(string First, string Second)
    {
      return string.CompareOrdinal(First, Second);
    }
  }
}
