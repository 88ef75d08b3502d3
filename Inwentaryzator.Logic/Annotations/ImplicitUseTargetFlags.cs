/*
 * Flags choosing implicit-use targets; WithMembers combines Itself and Members.
 */
using System;

namespace Inwentaryzator.Logic.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
