/*
 * An empty hint passed to ChangePresentation; only its type carries meaning.
 */
using MvvmCross.Core.ViewModels;

namespace BriteRen.Common.Presenters
{
    public class FinishCurrentFlowPresentationHint : MvxPresentationHint
    {
    }
}
