// A plain stand-in for the store's rate prompt (AppAdvisory.VSRATE), outside code that is not on
// these machines: it only says that it showed.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage() { Debug.Log("Rate us prompt shown"); }
    }
}
