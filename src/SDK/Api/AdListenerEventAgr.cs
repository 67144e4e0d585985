/*
 * Event data carrying an ad type, a parameter string and an error string, each a settable property
 * that starts null.
 */
using SDK.Common;
using System;

namespace SDK.Api
{
    public class AdListenerEventAgr : EventArgs
    {

        public AdListenerEventAgr()
        {
        }

        public string adsType
        {
            get;
            set;
        }

        public string param
        {
            get;
            set;
        }

        public string error
        {
            get;
            set;
        }
    }
}
