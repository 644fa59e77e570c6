// Stand-in for the host framework (CalroVex.CommonComponents.General): parameter checks.
using System;

namespace CalroVex.CommonComponents.General
{
    public static class CheckParameter
    {
        /// <summary>Throws when <paramref name="actual"/> is not of the type of <paramref name="expected"/>.</summary>
        public static void ForMismatchedType(object expected, object actual)
        {
            if (expected.GetType() != actual?.GetType())
            {
                throw new ArgumentException($"Expected {expected.GetType().Name}, got {actual?.GetType().Name ?? "null"}.", nameof(actual));
            }
        }
    }
}
