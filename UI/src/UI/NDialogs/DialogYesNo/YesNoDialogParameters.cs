/*
 * Read-only input for YesNoDialog, built by one of three constructors: labels only, labels plus a
 * price function and resource options, or those plus abort text. The price constructors chain with
 * an empty abort label, and the last one then overwrites it with its own argument. Without a price
 * function GetPrice stays null, which YesNoDialog reads as the plain yes/no layout.
 */
using System;
using QUATELOR.Deprecated.Dialogs;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NDialogs.DialogYesNo
{
    /// <summary>
    /// Parameters for <see cref="YesNoDialog"/>
    /// </summary>
    public class YesNoDialogParameters : INUIDialogParameters
    {
        public string Title { get; private set; }

        public string Text { get; private set; }

        public string ButtonYesText { get; private set; }

        public string ButtonNoText { get; private set; }
        
        public string ButtonAbortText { get; private set; }

        public string ButtonAdditionalText { get; private set; }

        /// <summary>
        /// Called by YesNoDialog when it sets the button cost, so it yields the price at the moment
        /// Init runs.
        /// </summary>
        public Func<uint> GetPrice { get; private set; }

        /// <summary>
        /// Defaults to default(Resources.Type) and only matters when NeedResources is true.
        /// </summary>
        public Resources.Type TypeResources { get; private set; }

        public bool NeedResources { get; private set; }

        public YesNoDialogParameters(string title, string text, string buttonYesText, string buttonNoText, string buttonAbortText = "")
        {
            Title = title;
            Text = text;
            ButtonYesText = buttonYesText;
            ButtonNoText = buttonNoText;
            ButtonAbortText = buttonAbortText;
        }

        public YesNoDialogParameters(string title, string text, string buttonYesText, string buttonNoText, Func<uint> getPrice, Resources.Type typeResources = default(Resources.Type), bool needResources = false) : this(title, text, buttonYesText, buttonNoText, string.Empty)
        {
            GetPrice = getPrice;
            NeedResources = needResources;
            TypeResources = typeResources;
        }
        
        public YesNoDialogParameters(string title, string text, string buttonYesText, string buttonNoText, string buttonAbortText, Func<uint> getPrice, Resources.Type typeResources = default(Resources.Type), bool needResources = false) : this(title, text, buttonYesText, buttonNoText, string.Empty)
        {
            GetPrice = getPrice;
            NeedResources = needResources;
            TypeResources = typeResources;
            ButtonAbortText = buttonAbortText;
        }
    }
}
