/*
 * Base search result row. SearchResultType is the enum's default unless a subclass overrides it.
 */
using BriteRen.Common.Enum;

namespace BriteRen.Common.ViewModels
{
    public class SearchItemViewModel : BaseItemViewModel
    {
        public virtual SearchResultType SearchResultType { get; }
    }
}
