/*
 * Messenger payload describing a gun selection whose filled properties depend on which constructor
 * was used; properties a constructor leaves unset stay null, and IsCustomSyndicate stays false.
 */
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using BriteRen.Common.Models;

namespace BriteRen.Common.Messages
{
    public class GunsSelectedMessage : MvxMessage
    {
        public Syndicate SelectedSyndicate { get; }
        public List<Gun> SelectedGuns { get; }
        public List<Gun> GunsToRemove { get; }
        public List<Gun> GunsToAdd { get; }
        public Syndicate CustomSyndicate { get; }
        public bool IsCustomSyndicate { get; }

        public GunsSelectedMessage(object sender, Syndicate selectedSyndicate, List<Gun> selectedGuns) : base(sender)
        {
            SelectedSyndicate = selectedSyndicate;
            SelectedGuns = selectedGuns;
        }

        /// <summary>
        /// Delta form, carrying the full selection plus the guns to remove and to add, with no
        /// syndicate.
        /// </summary>
        public GunsSelectedMessage(object sender, List<Gun> selectedGuns, List<Gun> gunsToRemove, List<Gun> gunsToAdd) : base(sender)
        {
            SelectedGuns = selectedGuns;
            GunsToRemove = gunsToRemove;
            GunsToAdd = gunsToAdd;
        }

        public GunsSelectedMessage(object sender, Syndicate customSyndicate, List<Gun> selectedGuns, bool isCustomSyndicate ) : base(sender)
        {
            // Exactly one of SelectedSyndicate and CustomSyndicate is set, chosen by
            // isCustomSyndicate; the other is null.
            SelectedSyndicate =  isCustomSyndicate ? null : customSyndicate;
            CustomSyndicate = isCustomSyndicate ? customSyndicate : null;
            SelectedGuns = selectedGuns;
            IsCustomSyndicate = isCustomSyndicate;
        }
    }
}
