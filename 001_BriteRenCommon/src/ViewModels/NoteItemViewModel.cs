/*
 * Wraps one note together with the gun it belongs to for list display. Setting either model also
 * raises the change for its derived text, and a null model or value shows as an empty string.
 */
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    public class NoteItemViewModel : BaseItemViewModel
    {
        private Gun _gun;
        private Note _note;

        public Gun Gun
        {
            get => _gun;
            set
            {
                SetProperty(ref _gun, value);
                RaisePropertyChanged(() => GunName);
            }
        }

        public Note Note
        {
            get => _note;
            set
            {
                SetProperty(ref _note, value);
                RaisePropertyChanged(() => NoteMessage);
            }
        }

        public string GunName => Gun?.GunName ?? string.Empty;

        public string NoteMessage => Note?.Message ?? string.Empty;

        public NoteItemViewModel(Gun gun, Note note)
        {
            Gun = gun;
            Note = note;
        }
    }
}
