/*
 * ShowToolbarButton accepts any number of actions and does nothing with them.
 */
using System;

namespace MyLife
{
    public class ToolbarButton : Singleton<ToolbarButton>
    {
        private ToolbarButton() { }

        public void ShowToolbarButton(params Action[] action)
        {
   
        }

    }
}
