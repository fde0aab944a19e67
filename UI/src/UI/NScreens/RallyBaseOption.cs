/*
 * Base for rally context-menu options: Setup casts the model to RallyContextMenuModel, and
 * pressing an available option calls the optional click handler.
 */
using System;
using UI.NStandalones;

namespace UI.NScreens
{
    public abstract class RallyBaseOption: BaseContextMenuOption
    {
        protected RallyContextMenuModel Model;
        
        public Action OnClickHandler { get; set; }

        public override void Setup(object model)
        {
            Model = (RallyContextMenuModel) model;
        }

        protected override bool OnOptionAvailableAndPressed()
        {
            if (OnClickHandler != null)
            {
                OnClickHandler();
            }

            // Returns true even when no handler is set.
            return true;
        }
    }
}
