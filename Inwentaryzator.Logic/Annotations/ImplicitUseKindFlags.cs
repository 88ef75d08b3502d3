/*
 * Flags for kinds of implicit use; Default combines Access, Assign and
 * InstantiatedWithFixedConstructorSignature, so it equals 7, while
 * InstantiatedNoFixedConstructorSignature is left out.
 */
using System;

namespace Inwentaryzator.Logic.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
