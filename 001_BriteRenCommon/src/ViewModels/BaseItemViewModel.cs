using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Base for list rows. It holds a caption, selection flags and a section index, plus a combined
    /// flag that is true only when the row is both selectable and selected.
    /// </summary>
    public class BaseItemViewModel : BaseViewModel
    {
        string _caption;
        bool _selected;
        bool _selectable;
        int _section;

        public string Caption
        {
            get => _caption ?? string.Empty;
            // Null is stored as an empty string, so Caption never returns null.
            set => SetProperty(ref _caption, value ?? string.Empty);
        }

        public virtual bool Selected
        {
            get => _selected;
            set
            {
                SetProperty(ref _selected, value);
                // SelectableAndSelected is derived from this flag and Selectable, so it is raised
                // whenever either one is set.
                RaisePropertyChanged(() => SelectableAndSelected);
            }
        }

        public virtual bool Selectable
        {
            get => _selectable;
            set
            {
                SetProperty(ref _selectable, value);
                RaisePropertyChanged(() => SelectableAndSelected);
            }
        }

        public virtual int Section
        {
            get => _section;
            set => SetProperty(ref _section, value);
        }

        public bool SelectableAndSelected => Selectable && Selected;
    }
}
