/*
 * An empty presentation hint that carries meaning only through its type.
 */
using MvvmCross.Core.ViewModels;

namespace BriteRen.Common.Presenters
{
    public class FinishMainFlowPresentationHint : MvxPresentationHint
    {
    }
}
