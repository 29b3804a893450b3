/*
 * Names the three edit-text positions: normal, top and bottom.
 */
using System;
namespace BriteRen.Droid.Enum
{
    public enum EditTextType
    {
        Normal,
        Top,
        Bottom
    }
}
