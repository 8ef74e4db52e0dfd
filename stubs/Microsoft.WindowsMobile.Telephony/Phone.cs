// Stand-in for the phone's Microsoft.WindowsMobile.Telephony (the phone is a device, not
// rebuilt here): Talk says on standard output which number it was asked to dial.
using System;

namespace Microsoft.WindowsMobile.Telephony
{
    public class Phone
    {
        public void Talk(string destinationAddress)
        {
            Console.WriteLine("Phone.Talk: " + destinationAddress);
        }
    }
}
