/*
 * Enum numbering four shoot states from 0 to 3. It has no access modifier, so it is internal to
 * its assembly.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.MainView
{
    enum SortedShootStatus
    {
        NoShoot = 0,
        NextShoot = 1,
        LatestShoot = 2,
        InProgress = 3
    }
    
    
}
