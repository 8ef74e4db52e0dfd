// Stand-in for the phone's Microsoft.WindowsCE.Forms (the phone is a device, not rebuilt
// here): the application keys 1..6 are played by F1..F6, so a form with KeyPreview sees
// them in KeyUp; HardwareButton only holds which key goes to which control.
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public enum HardwareKeys
    {
        None = 0,
        ApplicationKey1 = Keys.F1,
        ApplicationKey2 = Keys.F2,
        ApplicationKey3 = Keys.F3,
        ApplicationKey4 = Keys.F4,
        ApplicationKey5 = Keys.F5,
        ApplicationKey6 = Keys.F6
    }

    public class HardwareButton : Component
    {
        public Control AssociatedControl;
        public HardwareKeys HardwareKey;
    }
}
