/*
 * Event data pairing an Image model with the command to run for it. Both are read-only after
 * construction.
 */
using System;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;

namespace BriteRen.Common.EventArguments
{
    public class PreviewOptionsEventArgs : EventArgs
    {
        public Image Image { get; }
        public IMvxCommand ActionCommand { get; }

        public PreviewOptionsEventArgs(Image image, IMvxCommand command)
        {
            this.Image = image;
            this.ActionCommand = command;
        }
    }
}
