// Stand-in for the analytics SDK (not the analytics service): each event is logged, nothing is sent.
using UnityEngine;

namespace FenriVo
{
    public static class EventManager
    {
        public static void ButtonClick(string name) { Debug.Log("Analytics: button click " + name); }

        public static void InappShopButtonClick() { Debug.Log("Analytics: in-app shop button click"); }
    }
}
