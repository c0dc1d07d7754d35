// Stand-in for the device's soft keyboard (Microsoft.WindowsCE.Forms.InputPanel): a desktop has
// its own keyboard, so this only keeps the state the forms set.
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled { get; set; }
    }
}
