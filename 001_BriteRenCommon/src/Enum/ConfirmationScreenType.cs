/*
 * Kinds of confirmation screen: shoot, recommend or gun.
 */
using System;

namespace BriteRen.Common.Enum
{
    public enum ConfirmationScreenType
    {
        Shoot,
        Recommend,
        Gun
    }
}
