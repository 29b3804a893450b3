/*
 * Event data for an options menu: a title plus actions keyed by label, so no label can appear
 * twice.
 */
using System;
using System.Collections.Generic;

namespace BriteRen.Common.EventArguments
{
    public class OptionsMenuEventArguments : EventArgs
    {
        public string Title { get; }

        public Dictionary<string, Action> Options { get; }

        public OptionsMenuEventArguments(Dictionary<string, Action> options, string title)
        {
            Options = options;
            this.Title = title;
        }
    }
}
