/*
 * Carries the chosen command's text from ActionMenu to its Execute handlers.
 */
using System;

namespace SolroLin.Mobile
{
    public class ExecuteCommandEventArgs : EventArgs
    {
        public string CommandText { get; set; }

        public ExecuteCommandEventArgs()
        {            
        }
    }
}
