/*
 * Flags for how code accesses a collection; UpdatedContent also carries the ModifyExistingContent
 * bit, giving value 6.
 */
using System;

namespace Inwentaryzator.Logic.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4,
    }
}
